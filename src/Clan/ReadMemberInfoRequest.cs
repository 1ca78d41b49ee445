using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Reads the player as a clan member, the player's clan and its rank, and the clan battle it is in.
    /// </summary>
    public class ReadMemberInfoRequest : BaseRequest
    {
        public ReadMemberInfoRequest() : base(AbiRequestType.READ_MEMBER_INFO)
        {
        }

        public string userId { get; set; }
        public string name { get; set; }
    }

    public class ReadMemberInfoResponse : BaseResponse
    {
        public ReadMemberInfoResponse() : base()
        {
        }

        public MemberInfo member { get; set; }
        public ClanInfo clan { get; set; }
        public string rank { get; set; }
        public ClanPvPMatch pvpMatch { get; set; }
    }
}
