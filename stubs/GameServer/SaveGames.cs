// Stand-in for the game server's save-game service, which the game's BraroTo save-game requests
// post to as MessagePack (RequestBehaviour): it links a device to a social account and keeps one
// versioned save per account, all in memory. A save is accepted only at the version it was loaded
// at, and then moves on one version. Other requests pass on to the other handlers of the same URLs.
// Nothing reaches the network.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Resolvers;

namespace GameServer
{
    public static class SaveGames
    {
        class Save
        {
            public string data;
            public int version;
        }

        static readonly MessagePackSerializerOptions byName = MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);
        static readonly Dictionary<string, string> links = new Dictionary<string, string>();
        static readonly Dictionary<string, Save> saves = new Dictionary<string, Save>();

        [ModuleInitializer]
        internal static void Open()
        {
            foreach (string url in new[] { "http://test.game-server.example/api1/as/pack", "http://as1.game-server.example/api1/as/pack", "http://as2.game-server.example/api1/as/pack" })
                Server.Register(url, Handle);
        }

        /// <summary>A fresh server: no device linked, no save kept.</summary>
        public static void Reset()
        {
            lock (saves)
            {
                links.Clear();
                saves.Clear();
            }
        }

        /// <summary>The answer to a save-game request; null for any other request.</summary>
        public static Response Handle(Request request)
        {
            Dictionary<object, object> body;
            try
            {
                body = MessagePackSerializer.Deserialize<Dictionary<object, object>>(request.Body, byName);
            }
            catch (MessagePackSerializationException)
            {
                return null;
            }
            object type;
            if (body == null || !body.TryGetValue("type", out type)) return null;
            lock (saves)
            {
                if (Is(type, "LINK_DEVICE_TO_SOCIAL")) return Answer(Link(body));
                if (Is(type, "LOAD_GAME_VERSIONED")) return Answer(Load(body));
                if (Is(type, "SAVE_GAME_VERSIONED")) return Answer(Store(body));
            }
            return null;
        }

        /// <summary>Links the device to the social account given; with no account given, answers the one the device is linked to (empty when none).</summary>
        static Dictionary<string, object> Link(Dictionary<object, object> body)
        {
            string device = Text(body, "accountType") + ":" + Text(body, "deviceId");
            string socialId = Text(body, "socialId");
            if (!string.IsNullOrEmpty(socialId)) links[device] = socialId;
            string linked;
            links.TryGetValue(device, out linked);
            return new Dictionary<string, object> { { "status", 0 }, { "linkedId", linked ?? string.Empty } };
        }

        /// <summary>The account's save and its version; the data only when it is newer than the version the client has.</summary>
        static Dictionary<string, object> Load(Dictionary<object, object> body)
        {
            Save save;
            saves.TryGetValue(Text(body, "id"), out save);
            int version = save == null ? 0 : save.version;
            string data = save != null && save.version > Number(body, "version") ? save.data : string.Empty;
            return new Dictionary<string, object> { { "status", 0 }, { "data", data }, { "version", version } };
        }

        /// <summary>Keeps the save when it was made at the account's current version; otherwise answers the newer save kept.</summary>
        static Dictionary<string, object> Store(Dictionary<object, object> body)
        {
            object value;
            var saved = body.TryGetValue("save", out value) ? value as Dictionary<object, object> : null;
            if (saved == null) return new Dictionary<string, object> { { "status", 1 } };
            string id = Text(saved, "id");
            Save save;
            if (!saves.TryGetValue(id, out save)) save = new Save { data = string.Empty };
            if (Number(saved, "version") != save.version)
                return new Dictionary<string, object> { { "status", 0 }, { "accepted", false }, { "data", save.data }, { "version", save.version } };
            save.data = Text(saved, "data");
            save.version++;
            saves[id] = save;
            return new Dictionary<string, object> { { "status", 0 }, { "accepted", true }, { "data", save.data }, { "version", save.version } };
        }

        static Response Answer(Dictionary<string, object> body)
        {
            return new Response(200, MessagePackSerializer.Serialize(body, byName));
        }

        /// <summary>The request type codes are the game's own (its AbiRequestType), read by name.</summary>
        static bool Is(object type, string name)
        {
            if (type is string) return (string)type == name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type codes = assembly.GetType("AbiRequestType") ?? assembly.GetType("BraroTo.Message.AbiRequestType");
                if (codes != null && codes.IsEnum && Enum.IsDefined(codes, name))
                    return Convert.ToInt64(type) == Convert.ToInt64(Enum.Parse(codes, name));
            }
            return false;
        }

        static string Text(Dictionary<object, object> body, string key)
        {
            object value;
            return body.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
        }

        static int Number(Dictionary<object, object> body, string key)
        {
            object value;
            return body.TryGetValue(key, out value) && value != null ? Convert.ToInt32(value) : 0;
        }
    }
}
