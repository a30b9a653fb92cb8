// Stand-in for UnityEngine.JsonUtility with Unity's rules (public and [SerializeField] fields, [Serializable] nested
// types, arrays and lists, enums as numbers, missing fields keep their defaults), on Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                List<Type> chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f))
                        {
                            members.Add(f);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract)
                {
                    c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                }
                c.OverrideCreator = null;
                c.CreatorParameters.Clear();
                return c;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                if (!objectType.IsPrimitive && objectType != typeof(string) && !objectType.IsEnum && !objectType.IsArray
                    && !typeof(IEnumerable).IsAssignableFrom(objectType) && !(objectType.Namespace ?? "").StartsWith("System") && !(objectType.Namespace ?? "").StartsWith("Newtonsoft"))
                {
                    return CreateObjectContract(objectType);
                }
                return base.CreateContract(objectType);
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
            {
                // Recurses on the element type, so jagged arrays and lists of lists count as
                // serializable in this stub, unlike Unity's serializer, which skips such nested
                // collections.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsGenericType || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine";
        }

        /// <summary>
        /// Writes a null field of a serializable class as null in this stub, unlike Unity, which
        /// writes such a field as an object holding default values.
        /// </summary>
        private static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Converters = { new ObjectRefConverter() }
        };

        // Unity writes a UnityEngine.Object reference as its instance id; a reference is not restored from JSON.
        private class ObjectRefConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(value == null ? 0 : ((Object)value).GetInstanceID());
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken.Load(reader);
                return existingValue;
            }
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            JsonSerializer s = JsonSerializer.Create(sSettings);
            JToken token;
            if (obj is Object)
            {
                // The root is written field by field (a reference to an Object inside it is an instance id).
                JObject root = new JObject();
                JsonObjectContract contract = (JsonObjectContract)sSettings.ContractResolver.ResolveContract(obj.GetType());
                foreach (JsonProperty p in contract.Properties)
                {
                    object v = p.ValueProvider.GetValue(obj);
                    root[p.PropertyName] = v == null ? JValue.CreateNull() : JToken.FromObject(v, s);
                }
                token = root;
            }
            else
            {
                token = JToken.FromObject(obj, s);
            }
            return token.ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            }
            JToken token = Parse(json);
            object result = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Populate(token, result);
            return result;
        }

        private static JToken Parse(string json)
        {
            JToken token;
            try
            {
                token = JToken.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            if (token.Type != JTokenType.Object)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return token;
        }

        private static void Populate(JToken token, object target)
        {
            JsonSerializer s = JsonSerializer.Create(sSettings);
            using (JsonReader reader = token.CreateReader())
            {
                s.Populate(reader, target);
            }
        }
    }
}
