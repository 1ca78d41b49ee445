// Stand-in for the realtime PvP server (the cloud room service the game's PvP clients talk to): a
// plain in-process room registry. Clients of one app version connect, create rooms, find them by
// name or by their properties, and join them; what a member sends reaches the inbox of every other
// member in order, and joins and leaves reach them as events too. Nothing reaches the network.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RealtimeRooms
{
    /// <summary>One message in a member's inbox.</summary>
    public class RoomEvent
    {
        public const int PlayerJoined = -1;
        public const int PlayerLeft = -2;

        public int code;
        public int sender;
        public string data;
    }

    public class Room
    {
        internal readonly List<Client> members = new List<Client>();
        internal int nextActor = 1;

        public string Name { get; internal set; }
        public string AppVersion { get; internal set; }
        public int MaxPlayers { get; internal set; }
        /// <summary>A closed room takes no more players.</summary>
        public bool IsOpen { get; set; } = true;
        /// <summary>Only visible rooms are found by JoinRandomRoom.</summary>
        public bool IsVisible { get; set; } = true;
        public Dictionary<string, object> Properties { get; internal set; } = new Dictionary<string, object>();

        public int PlayerCount { get { lock (Server.sync) return members.Count; } }
        public int[] Actors { get { lock (Server.sync) return members.Select(m => m.ActorNumber).ToArray(); } }
        /// <summary>The member who joined first among those still in the room.</summary>
        public int MasterActor { get { lock (Server.sync) return members.Count == 0 ? 0 : members.Min(m => m.ActorNumber); } }
    }

    public static class Server
    {
        internal static readonly object sync = new object();
        internal static readonly List<Room> rooms = new List<Room>();

        public static Room[] Rooms { get { lock (sync) return rooms.ToArray(); } }

        /// <summary>Test hook: forgets every room.</summary>
        public static void Reset() { lock (sync) rooms.Clear(); }
    }

    public class Client
    {
        readonly Queue<RoomEvent> inbox = new Queue<RoomEvent>();

        public bool IsConnected { get; private set; }
        public string AppVersion { get; private set; }
        public Room Room { get; private set; }
        public int ActorNumber { get; private set; }
        public bool IsMaster { get { return Room != null && Room.MasterActor == ActorNumber; } }

        public bool Connect(string appVersion)
        {
            AppVersion = appVersion ?? string.Empty;
            IsConnected = true;
            return true;
        }

        public void Disconnect()
        {
            LeaveRoom();
            IsConnected = false;
        }

        /// <summary>Creates and enters a room; false when not connected, in a room, or the name is taken.</summary>
        public bool CreateRoom(string name, int maxPlayers, bool isVisible, Dictionary<string, object> properties)
        {
            lock (Server.sync)
            {
                if (!IsConnected || Room != null) return false;
                if (string.IsNullOrEmpty(name)) name = Guid.NewGuid().ToString("N");
                if (Server.rooms.Any(r => r.Name == name)) return false;
                Room room = new Room
                {
                    Name = name,
                    AppVersion = AppVersion,
                    MaxPlayers = maxPlayers,
                    IsVisible = isVisible,
                    Properties = properties != null ? new Dictionary<string, object>(properties) : new Dictionary<string, object>()
                };
                Server.rooms.Add(room);
                Enter(room);
                return true;
            }
        }

        /// <summary>Enters the named room of this app version if it is open and not full.</summary>
        public bool JoinRoom(string name)
        {
            lock (Server.sync)
            {
                if (!IsConnected || Room != null) return false;
                Room room = Server.rooms.FirstOrDefault(r => r.Name == name && r.AppVersion == AppVersion);
                if (room == null || !CanJoin(room)) return false;
                Enter(room);
                return true;
            }
        }

        /// <summary>Enters the oldest visible open room of this app version whose properties hold all the expected values.</summary>
        public bool JoinRandomRoom(Dictionary<string, object> expectedProperties, int maxPlayers)
        {
            lock (Server.sync)
            {
                if (!IsConnected || Room != null) return false;
                Room room = Server.rooms.FirstOrDefault(r => r.AppVersion == AppVersion && r.IsVisible && CanJoin(r)
                    && r.MaxPlayers == maxPlayers
                    && (expectedProperties == null || expectedProperties.All(p => r.Properties.TryGetValue(p.Key, out object v) && Equals(v, p.Value))));
                if (room == null) return false;
                Enter(room);
                return true;
            }
        }

        public void LeaveRoom()
        {
            lock (Server.sync)
            {
                if (Room == null) return;
                Room room = Room;
                room.members.Remove(this);
                foreach (Client member in room.members) member.Post(RoomEvent.PlayerLeft, ActorNumber, null);
                if (room.members.Count == 0) Server.rooms.Remove(room);
                Room = null;
                ActorNumber = 0;
                inbox.Clear();
            }
        }

        /// <summary>Sends an event to the other members of the room.</summary>
        public void Send(int code, string data)
        {
            lock (Server.sync)
            {
                if (Room == null) return;
                foreach (Client member in Room.members)
                    if (member != this) member.Post(code, ActorNumber, data);
            }
        }

        /// <summary>Takes the oldest event of the inbox.</summary>
        public bool TryReceive(out RoomEvent roomEvent)
        {
            lock (Server.sync)
            {
                if (inbox.Count == 0) { roomEvent = null; return false; }
                roomEvent = inbox.Dequeue();
                return true;
            }
        }

        static bool CanJoin(Room room)
        {
            return room.IsOpen && room.members.Count < room.MaxPlayers;
        }

        void Enter(Room room)
        {
            Room = room;
            ActorNumber = room.nextActor++;
            inbox.Clear();
            foreach (Client member in room.members) member.Post(RoomEvent.PlayerJoined, ActorNumber, null);
            room.members.Add(this);
        }

        void Post(int code, int sender, string data)
        {
            inbox.Enqueue(new RoomEvent { code = code, sender = sender, data = data });
        }
    }
}
