/*
 * Request and answer for a daily donate check: the base constructor sets CHECK_DONATE_CLAN, the
 * request carries only the user id, and the answer carries one flag.
 */
using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Asks whether the player may donate today.
    /// </summary>
    public class CheckDonateClanRequest : BaseRequest
    {
        public CheckDonateClanRequest() : base(AbiRequestType.CHECK_DONATE_CLAN)
        {
        }

        public string userId { get; set; }
    }

    public class CheckDonateClanResponse : BaseResponse
    {
        public CheckDonateClanResponse() : base()
        {
        }

        public bool canDonate { get; set; }
    }
}
