/*
 * World boss leaderboard query. The request sends a player id, bossId and size, and the response
 * returns a list of WorldBossUser records with a rank string. DamageWorldBossResponse inherits
 * these response fields.
 */
using System.Collections.Generic;
using BraroTo;
using BraroTo.Message;
using UnityEngine;

namespace BraroTo.Message.Impl.WorldBoss
{
    public class ReadTopWorldBossRequest : BaseRequest
    {
        public ReadTopWorldBossRequest() : base(AbiRequestType.READ_TOP_WORLD_BOSS)
        {
        }

        public string id { get; set; }
        public int bossId { get; set; }
        public int size { get; set; }
    }

    public class ReadTopWorldBossResponse : BaseResponse
    {
        public ReadTopWorldBossResponse() : base()
        {
        }

        public List<WorldBossUser> records { get; set; }
        public string rank { get; set; }
    }
}
