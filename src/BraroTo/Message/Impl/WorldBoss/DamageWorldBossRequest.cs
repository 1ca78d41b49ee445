/*
 * World boss damage messages. The request carries a WorldBossUser and a size. The response
 * inherits the records and rank of ReadTopWorldBossResponse and adds the boss config.
 */
using BraroTo.Message.Impl.WorldBoss;
using UnityEngine;
using BraroTo.Message;

namespace BraroTo.Message.Impl.WorldBoss
{
    public class DamageWorldBossRequest : BaseRequest
    {
        public DamageWorldBossRequest() : base(AbiRequestType.DAMAGE_WORLD_BOSS)
        {
        }

        public WorldBossUser user { get; set; }
        public int size { get; set; }
    }

    public class DamageWorldBossResponse : ReadTopWorldBossResponse
    {
        public DamageWorldBossResponse() : base()
        {
        }

        public WorldBossConfig boss { get; set; }
    }
}
