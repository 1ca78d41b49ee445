// Stand-in for the Facebook SDK (Facebook.Unity): the store that the stand-in's graph calls and
// app requests answer from. It starts with the fixed test user alone (Me); a test adds users,
// friends, scores and pictures through FB.TestUsers and reads back what the game posted.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public class TestUser
    {
        public string id;
        public string name;
        public string email;
        public int? score;
        public Texture2D picture;
        public readonly List<string> friends = new List<string>();
        public readonly List<byte[]> photos = new List<byte[]>();
    }

    public class TestAppRequest
    {
        public string id;
        public string message;
        public string title;
        public string data;
        public List<string> to;
    }

    public static partial class FB
    {
        public static class TestUsers
        {
            static readonly Dictionary<string, TestUser> users = new Dictionary<string, TestUser>();
            static int lastId;

            static TestUsers() { Restore(); }

            /// <summary>The fixed test user that every login logs in.</summary>
            public static TestUser Me { get; private set; }

            /// <summary>The app requests the game sent, oldest first.</summary>
            public static readonly List<TestAppRequest> Requests = new List<TestAppRequest>();

            public static IEnumerable<TestUser> All { get { return users.Values; } }

            public static TestUser Find(string id)
            {
                TestUser user;
                return id != null && users.TryGetValue(id, out user) ? user : null;
            }

            /// <summary>Adds the user, or renames the one with that id.</summary>
            public static TestUser Add(string id, string name)
            {
                TestUser user = Find(id);
                if (user == null)
                {
                    user = new TestUser { id = id };
                    users[id] = user;
                }
                user.name = name;
                return user;
            }

            /// <summary>Adds the user as a friend of Me (both ways).</summary>
            public static TestUser AddFriend(string id, string name)
            {
                TestUser friend = Add(id, name);
                if (!Me.friends.Contains(id)) Me.friends.Add(id);
                if (!friend.friends.Contains(Me.id)) friend.friends.Add(Me.id);
                return friend;
            }

            /// <summary>A fresh device: not initialized, nobody logged in, no answer pending, the store back to Me alone.</summary>
            public static void Reset()
            {
                Restore();
                AccessToken.CurrentAccessToken = null;
                IsInitialized = false;
                pending.Clear();
            }

            static void Restore()
            {
                users.Clear();
                Requests.Clear();
                lastId = 0;
                Me = Add("100000000000001", "Test User");
                Me.email = "test.user@example.com";
            }

            internal static string NewId()
            {
                lastId++;
                return (200000000000000 + lastId).ToString();
            }
        }
    }
}
