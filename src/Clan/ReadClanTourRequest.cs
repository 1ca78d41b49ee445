using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Reads the clan tour standings of the player and of the player's clan.
    /// </summary>
    public class ReadClanTourRequest : BaseRequest
    {
        public ReadClanTourRequest() : base(AbiRequestType.READ_CLAN_TOUR)
        {
        }

        public string userId { get; set; }
    }

    public class ReadClanTourResponse : BaseResponse
    {
        public ReadClanTourResponse() : base()
        {
        }

        public ClanTourRecord mine { get; set; }
        public ClanTourRecord myClan { get; set; }
    }
}
