// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): handlers can be added and removed,
// but no token or message ever arrives.
using System;

namespace Firebase.Messaging
{
    public sealed class MessageReceivedEventArgs : EventArgs { }

    public sealed class TokenReceivedEventArgs : EventArgs { }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
    }
}
