/*
 * World boss config query. The request sends a timestamp and the response returns a
 * WorldBossConfig. JoinWorldBossResponse inherits this response shape.
 */
using BraroTo;
using UnityEngine;
using BraroTo.Message;

namespace BraroTo.Message.Impl.WorldBoss
{
    public class ReadWorldBossConfigRequest : BaseRequest
    {
        public ReadWorldBossConfigRequest() : base(AbiRequestType.READ_WORLD_BOSS_CONFIG)
        {
        }

        public long timestamp { get; set; }
    }


    public class ReadWorldBossConfigResponse : BaseResponse
    {
        public ReadWorldBossConfigResponse() : base()
        {
        }

        public WorldBossConfig boss { get; set; }
    }
}
