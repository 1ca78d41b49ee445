// Stand-in for JsonFx (JsonFx.Json): JsonReader and JsonWriter hand on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        /// <summary>The object the JSON text describes; default(T) for null or empty text.</summary>
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrEmpty(value)) return default(T);
            return JsonConvert.DeserializeObject<T>(value, settings);
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data);
        }
    }
}
