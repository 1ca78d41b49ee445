// Stand-in for the LitJson additions the game's copy of LitJson had (JsonData.GetKeyByIndex,
// ToFloat), as extension methods over the served LitJson package.
using System.Globalization;
using System.Linq;

namespace LitJson
{
    public static class JsonDataExtensions
    {
        /// <summary>The key of an object's entry by position, in the order the entries were read.</summary>
        public static string GetKeyByIndex(this JsonData data, int index)
        {
            return data.Keys.ElementAt(index);
        }

        /// <summary>A number (or numeric string) as float.</summary>
        public static float ToFloat(this JsonData data)
        {
            switch (data.GetJsonType())
            {
                case JsonType.Int: return (int)data;
                case JsonType.Long: return (long)data;
                case JsonType.Double: return (float)(double)data;
                case JsonType.String: return float.Parse((string)data, CultureInfo.InvariantCulture);
                default: return 0f;
            }
        }
    }
}
