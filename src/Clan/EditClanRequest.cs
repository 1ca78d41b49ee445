/*
 * The request sends the user id with a whole ClanInfo of settings under EDIT_CLAN, and the answer
 * carries a ClanInfo of its own.
 */
using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Changes the settings of the leader's clan.
    /// </summary>
    public class EditClanRequest : BaseRequest
    {
        public EditClanRequest() : base(AbiRequestType.EDIT_CLAN)
        {
        }

        public string userId { get; set; }
        public ClanInfo clan { get; set; }
    }

    public class EditClanResponse : BaseResponse
    {
        public EditClanResponse() : base()
        {
        }

        public ClanInfo clan { get; set; }
    }
}
