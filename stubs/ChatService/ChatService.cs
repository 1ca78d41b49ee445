// Stand-in for the chat cloud service the game's chat client talks to: a plain in-process
// registry of connected users. A user connects with an id, subscribes to channels and sets a
// status; what is published to a channel reaches its subscribers, and a private message reaches
// the user it is sent to, in their inbox. Nothing reaches the network.
using System.Collections.Generic;
using System.Linq;

namespace ChatService
{
    public class ChatMessage
    {
        /// <summary>The channel, or null for a private message.</summary>
        public string channel;
        public string sender;
        public string text;
    }

    public class ChatClient
    {
        static readonly object sync = new object();
        static readonly List<ChatClient> clients = new List<ChatClient>();

        readonly HashSet<string> channels = new HashSet<string>();
        readonly Queue<ChatMessage> inbox = new Queue<ChatMessage>();

        /// <summary>Test hook: disconnects every client.</summary>
        public static void Reset() { lock (sync) clients.Clear(); }

        public string UserId { get; private set; }
        public bool IsConnected { get; private set; }
        public int Status { get; set; }

        public void Connect(string userId)
        {
            lock (sync)
            {
                UserId = userId;
                IsConnected = true;
                if (!clients.Contains(this)) clients.Add(this);
            }
        }

        public void Disconnect()
        {
            lock (sync)
            {
                clients.Remove(this);
                channels.Clear();
                inbox.Clear();
                IsConnected = false;
            }
        }

        public void Subscribe(string channel) { lock (sync) channels.Add(channel); }
        public void Unsubscribe(string channel) { lock (sync) channels.Remove(channel); }
        public string[] Channels { get { lock (sync) return channels.ToArray(); } }

        /// <summary>The status of a connected user, or -1 when they are not connected.</summary>
        public static int StatusOf(string userId)
        {
            lock (sync)
            {
                ChatClient client = clients.FirstOrDefault(c => c.UserId == userId);
                return client != null ? client.Status : -1;
            }
        }

        public void Publish(string channel, string text)
        {
            lock (sync)
            {
                if (!IsConnected) return;
                foreach (ChatClient client in clients.Where(c => c.channels.Contains(channel)))
                    client.inbox.Enqueue(new ChatMessage { channel = channel, sender = UserId, text = text });
            }
        }

        /// <summary>Sends to every connected client of the user; false when none is connected.</summary>
        public bool SendPrivateMessage(string userId, string text)
        {
            lock (sync)
            {
                if (!IsConnected) return false;
                List<ChatClient> targets = clients.Where(c => c.UserId == userId).ToList();
                foreach (ChatClient client in targets)
                    client.inbox.Enqueue(new ChatMessage { sender = UserId, text = text });
                return targets.Count > 0;
            }
        }

        public bool TryReceive(out ChatMessage message)
        {
            lock (sync)
            {
                if (inbox.Count == 0) { message = null; return false; }
                message = inbox.Dequeue();
                return true;
            }
        }
    }
}
