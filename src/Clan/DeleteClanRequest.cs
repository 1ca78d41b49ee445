/*
 * The request carries only the leader's user id under DELETE_CLAN, and the answer adds nothing to
 * BaseResponse, so only its status matters.
 */
using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Deletes the leader's clan.
    /// </summary>
    public class DeleteClanRequest : BaseRequest
    {
        public DeleteClanRequest() : base(AbiRequestType.DELETE_CLAN)
        {
        }

        public string userId { get; set; }
    }

    public class DeleteClanResponse : BaseResponse
    {
        public DeleteClanResponse() : base()
        {
        }
    }
}
