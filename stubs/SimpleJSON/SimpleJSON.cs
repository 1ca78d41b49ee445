// Stand-in for SimpleJSON: JSON.Parse reads the text with Newtonsoft.Json; a node gives its members
// by key and converts to string (null for a missing member or a JSON null).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrEmpty(aJSON)) return null;
            JToken token = JsonConvert.DeserializeObject<JToken>(aJSON, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            return token == null ? null : new JSONNode(token);
        }
    }

    public class JSONNode
    {
        readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        public JSONNode this[string aKey]
        {
            get
            {
                JObject obj = token as JObject;
                JToken member;
                return obj != null && obj.TryGetValue(aKey, out member) ? new JSONNode(member) : null;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            if (d == null || d.token.Type == JTokenType.Null) return null;
            return d.token.Type == JTokenType.String ? (string)d.token : d.token.ToString(Formatting.None);
        }
    }
}
