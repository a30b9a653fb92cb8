// Replacement for JsonFx's JsonFx.Json namespace, which AdsPriority.cs names in a using but does not call.
namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<T>(value);
        }
    }
}
