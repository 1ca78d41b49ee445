/*
 * Message pair for reading one clan's boss damage ranking. The request names the player and the
 * clan, and the reply holds a list of TopClanBossRecord entries.
 */
using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads the clan boss damage ranking of a clan.
    /// </summary>
    public class ReadTopClanBossRequest : BaseRequest
    {
        /// <summary>
        /// Passes READ_TOP_CLAN_BOSS to the base constructor.
        /// </summary>
        public ReadTopClanBossRequest() : base(AbiRequestType.READ_TOP_CLAN_BOSS)
        {
        }

        public string userId { get; set; }
        public int clanId { get; set; }
    }

    public class ReadTopClanBossResponse : BaseResponse
    {
        public ReadTopClanBossResponse() : base()
        {
        }

        public List<TopClanBossRecord> records { get; set; }
    }
}
