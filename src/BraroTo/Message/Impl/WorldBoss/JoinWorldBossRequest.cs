/*
 * World boss join messages. The request sends bossId and a left flag, and the response inherits
 * ReadWorldBossConfigResponse, so it returns the boss config.
 */
using UnityEngine;
using BraroTo.Message;

namespace BraroTo.Message.Impl.WorldBoss
{
    public class JoinWorldBossRequest : BaseRequest
    {
        public JoinWorldBossRequest() : base(AbiRequestType.JOIN_WORLD_BOSS)
        {
        }

        public int bossId { get; set; }
        public bool left { get; set; }
    }

    public class JoinWorldBossResponse : ReadWorldBossConfigResponse
    {
        public JoinWorldBossResponse() : base()
        {
        }
    }
}
