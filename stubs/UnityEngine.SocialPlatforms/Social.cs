// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser) over
// Game Center / Play Games: sign-in is not rebuilt; the local user is not logged in until
// Authenticate is called, which signs in a fixed test user and answers on the next frame.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string id { get; private set; } = "0";
            public string userName { get; private set; } = "";

            public void Authenticate(Action<bool> callback)
            {
                Action answer = null;
                answer = () =>
                {
                    Engine.FrameEnd -= answer;
                    authenticated = true;
                    id = "G:1000000001";
                    userName = "TestPlayer";
                    callback?.Invoke(true);
                };
                Engine.FrameEnd += answer;
            }
        }
    }
}
