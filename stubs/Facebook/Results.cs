// Stand-in for the Facebook SDK's callback, result and token types (Facebook.Unity): a result holds
// the raw JSON answer, the same parsed into a dictionary, its error message and, for a picture, the
// texture; the access token holds the granted permissions.
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public class AccessToken
    {
        internal AccessToken(IEnumerable<string> permissions) { Permissions = permissions.ToList(); }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    class Result : ILoginResult, IAppRequestResult, IGraphResult
    {
        internal Result(object body, string error = null, Texture2D texture = null)
        {
            RawResult = JsonConvert.SerializeObject(body);
            ResultDictionary = (IDictionary<string, object>)Json.Deserialize(RawResult);
            Error = error;
            Texture = texture;
        }

        /// <summary>A Graph API error answer: {"error": {"message", "type", "code"}}.</summary>
        internal static Result Fail(string message, int code)
        {
            var error = new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" }, { "code", code } };
            return new Result(new Dictionary<string, object> { { "error", error } }, message);
        }

        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public Texture2D Texture { get; private set; }
    }
}
