/*
 * Message pair for asking to join a clan. The request carries the player, the player's combat
 * power, the target clan and the entry fee. The reply has no fields beyond its base.
 */
using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Asks to join a clan, paying its entry fee.
    /// </summary>
    public class AskJoinClanRequest : BaseRequest
    {
        /// <summary>
        /// Passes ASK_JOIN_CLAN to the base constructor.
        /// </summary>
        public AskJoinClanRequest() : base(AbiRequestType.ASK_JOIN_CLAN)
        {
        }

        public string userId { get; set; }
        public string name { get; set; }
        public int cp { get; set; }
        public int clanId { get; set; }
        public int fee { get; set; }
    }

    public class AskJoinClanResponse : BaseResponse
    {
        public AskJoinClanResponse() : base()
        {
        }
    }
}
