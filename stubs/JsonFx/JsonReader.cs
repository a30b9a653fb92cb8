// Replacement for JsonFx's JsonReader (Pathfinding build): Newtonsoft.Json fills the public fields and properties of T.
using Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
