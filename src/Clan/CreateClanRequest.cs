using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Creates a clan with the player as its leader.
    /// </summary>
    public class CreateClanRequest : BaseRequest
    {
        public CreateClanRequest() : base(AbiRequestType.CREATE_CLAN)
        {
        }

        public string userId { get; set; }
        public string name { get; set; }
        public ClanInfo clan { get; set; }
    }

    public class CreateClanResponse : BaseResponse
    {
        public CreateClanResponse() : base()
        {
        }

        public ClanInfo clan { get; set; }
    }
}
