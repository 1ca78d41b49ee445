// Stand-in for Facebook's Graph API behind FB.API and FB.AppRequest (Facebook.Unity): answers the
// paths the game asks for from the test store (FB.TestUsers): a user with fields (id, name, email,
// friends.limit(n)), a user's picture (its stored texture, else a blank one of the asked size),
// posting the user's score or a photo, and the scores of the user and friends (read or deleted).
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Serves Graph paths from the test store rather than the network: Answer splits the query into
    /// a path of at most two parts plus its arguments, then takes the first branch that matches.
    /// </summary>
    static class Graph
    {
        internal static Result Answer(string query, HttpMethod method, IDictionary<string, string> formData, WWWForm form)
        {
            if (!FB.IsLoggedIn) return Result.Fail("An active access token must be used to query information about the current user.", 2500);

            string path = query;
            var args = new Dictionary<string, string>();
            int mark = query.IndexOf('?');
            if (mark >= 0)
            {
                path = query.Substring(0, mark);
                // Argument values are kept as written, without the URL decoding that the Graph API
                // applies.
                foreach (string pair in query.Substring(mark + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq < 0) args[pair] = "";
                    else args[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                }
            }
            // A version prefix such as v2.0/me is read here as an object id, whereas the Graph API
            // accepts it.
            string[] parts = path.Trim('/').Split('/');
            string id = parts[0] == "me" ? FB.TestUsers.Me.id : parts[0];
            string edge = parts.Length > 1 ? parts[1] : null;
            TestUser user = FB.TestUsers.Find(id);

            if (parts.Length > 2) return Unknown(path);
            if (id == "app" && edge == "scores") return AppScores(method);
            if (edge == "picture" && method == HttpMethod.GET) return Picture(user, args);
            if (user == null) return Result.Fail("Unsupported request. Object with ID '" + id + "' does not exist.", 100);
            if (edge == null && method == HttpMethod.GET) return Node(user, args);
            if (edge == "scores" && method == HttpMethod.POST && formData != null && formData.ContainsKey("score"))
            {
                user.score = int.Parse(formData["score"]);
                return new Result(new Dictionary<string, object> { { "success", true } });
            }
            if (edge == "photos" && method == HttpMethod.POST && form != null && form.binaryData.Count > 0)
            {
                user.photos.Add(form.binaryData.Values.First());
                return new Result(new Dictionary<string, object> { { "id", FB.TestUsers.NewId() } });
            }
            return Unknown(path);
        }

        internal static Result AppRequest(string message, List<string> to, List<string> excludeIds, int? maxRecipients, string data, string title)
        {
            if (!FB.IsLoggedIn) return Result.Fail("An active access token must be used to query information about the current user.", 2500);
            IEnumerable<string> ids = (to ?? FB.TestUsers.Me.friends).Where(i => !excludeIds.Contains(i));
            if (maxRecipients != null) ids = ids.Take(maxRecipients.Value);
            List<string> recipients = ids.ToList();
            if (recipients.Count == 0) return new Result(new Dictionary<string, object> { { "cancelled", true } });

            var request = new TestAppRequest { id = FB.TestUsers.NewId(), message = message, title = title, data = data, to = recipients };
            FB.TestUsers.Requests.Add(request);
            return new Result(new Dictionary<string, object> { { "request", request.id }, { "to", recipients } });
        }

        static Result Node(TestUser user, Dictionary<string, string> args)
        {
            string fields;
            if (!args.TryGetValue("fields", out fields)) fields = "id,name";
            var node = new Dictionary<string, object>();
            // Only id, name, email and friends are known here, so another user field such as
            // first_name fails the whole request, though the Graph API serves it; email is
            // returned whenever it is stored, with no check of the email permission the Graph API
            // requires.
            foreach (string field in fields.Split(',').Select(f => f.Trim()))
            {
                string name = field.Split('.')[0];
                if (name == "id") node["id"] = user.id;
                else if (name == "name") node["name"] = user.name;
                else if (name == "email") { if (user.email != null) node["email"] = user.email; }
                else if (name == "friends") node["friends"] = new Dictionary<string, object> { { "data", Friends(user, Limit(field)) } };
                else return Result.Fail("(#100) Tried accessing nonexisting field (" + name + ")", 100);
            }
            return new Result(node);
        }

        static List<object> Friends(TestUser user, int limit)
        {
            return user.friends.Select(FB.TestUsers.Find).Where(f => f != null).Take(limit)
                .Select(f => (object)Brief(f)).ToList();
        }

        static Result Picture(TestUser user, Dictionary<string, string> args)
        {
            string width, height;
            int w = args.TryGetValue("width", out width) ? int.Parse(width) : 50;
            int h = args.TryGetValue("height", out height) ? int.Parse(height) : 50;
            Texture2D texture = user != null && user.picture != null ? user.picture : new Texture2D(w, h);
            return new Result(new Dictionary<string, object>(), null, texture);
        }

        /// <summary>The scores of the user and friends, highest first; DELETE removes every score.</summary>
        static Result AppScores(HttpMethod method)
        {
            if (method == HttpMethod.DELETE)
            {
                foreach (TestUser each in FB.TestUsers.All) each.score = null;
                return new Result(new Dictionary<string, object> { { "success", true } });
            }
            if (method != HttpMethod.GET) return Unknown("app/scores");
            TestUser me = FB.TestUsers.Me;
            var players = new[] { me }.Concat(me.friends.Select(FB.TestUsers.Find)).Where(u => u != null && u.score != null);
            List<object> data = players.OrderByDescending(u => u.score.Value)
                .Select(u => (object)new Dictionary<string, object> { { "score", u.score.Value }, { "user", Brief(u) } }).ToList();
            return new Result(new Dictionary<string, object> { { "data", data } });
        }

        static Dictionary<string, object> Brief(TestUser user)
        {
            return new Dictionary<string, object> { { "id", user.id }, { "name", user.name } };
        }

        static int Limit(string field)
        {
            Match m = Regex.Match(field, @"\.limit\((\d+)\)");
            return m.Success ? int.Parse(m.Groups[1].Value) : 25;
        }

        static Result Unknown(string path)
        {
            return Result.Fail("Unknown path components: /" + path.Trim('/'), 2500);
        }
    }
}
