using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Tells the clan server that the player began a clan tour game.
    /// </summary>
    public class BeginClanTourRequest : BaseRequest
    {
        public BeginClanTourRequest() : base(AbiRequestType.BEGIN_CLAN_TOUR)
        {
        }

        public string userId { get; set; }
    }

    public class BeginClanTourResponse : BaseResponse
    {
        public BeginClanTourResponse() : base()
        {
        }
    }
}
