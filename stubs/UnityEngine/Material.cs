// Stand-in for UnityEngine.Material: keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> kv in source.mValues)
            {
                mValues[kv.Key] = kv.Value;
            }
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        private T Get<T>(string name)
        {
            object v;
            return mValues.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetFloat(string name, float value) { mValues[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInt(string name, int value) { mValues[name] = value; }
        public int GetInt(string name) { return Get<int>(name); }
        public void SetColor(string name, Color value) { mValues[name] = value; }
        public Color GetColor(string name) { return mValues.ContainsKey(name) ? Get<Color>(name) : Color.white; }
        public void SetVector(string name, Vector4 value) { mValues[name] = value; }
        public Vector4 GetVector(string name) { return Get<Vector4>(name); }
        public void SetTexture(string name, Texture value) { mValues[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public bool HasProperty(string name) { return mValues.ContainsKey(name); }
    }
}
