// Stand-in for the game's HTTP servers: an in-process registry. A stand-in server registers a
// handler for a URL prefix (several may share one); UnityWebRequest and WWW hand each request to the
// handlers of the longest matching prefix first and get the first answer, or a network error when no
// handler answers. Nothing reaches the network.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Request
    {
        public string Method { get; set; }
        public string Url { get; set; }
        public Dictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();
        public byte[] Body { get; set; } = new byte[0];
    }

    public class Response
    {
        public Response() { }
        public Response(long status, byte[] body) { Status = status; Body = body; }
        public long Status { get; set; } = 200;
        public byte[] Body { get; set; } = new byte[0];
    }

    public static class Server
    {
        static readonly List<KeyValuePair<string, Func<Request, Response>>> handlers = new List<KeyValuePair<string, Func<Request, Response>>>();

        /// <summary>Answers requests whose URL starts with the prefix; a handler that returns null passes the request on
        /// (to the next one registered for the same prefix, or for a shorter one).</summary>
        public static void Register(string urlPrefix, Func<Request, Response> handler)
        {
            lock (handlers) handlers.Add(new KeyValuePair<string, Func<Request, Response>>(urlPrefix, handler));
        }

        public static void Unregister(string urlPrefix)
        {
            lock (handlers) handlers.RemoveAll(h => h.Key == urlPrefix);
        }

        /// <summary>The first answer of the matching handlers, longest prefix first, or null (no server reached).</summary>
        public static Response Send(Request request)
        {
            List<Func<Request, Response>> matching;
            lock (handlers)
            {
                matching = handlers.Where(h => request.Url != null && request.Url.StartsWith(h.Key, StringComparison.Ordinal))
                    .OrderByDescending(h => h.Key.Length).Select(h => h.Value).ToList();
            }
            foreach (Func<Request, Response> handler in matching)
            {
                Response response = handler(request);
                if (response != null) return response;
            }
            return null;
        }
    }
}
