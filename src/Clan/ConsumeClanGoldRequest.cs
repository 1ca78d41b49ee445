using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Spends the member's clan gold in the clan shop; the answer has the clan gold left.
    /// </summary>
    public class ConsumeClanGoldRequest : BaseRequest
    {
        public ConsumeClanGoldRequest() : base(AbiRequestType.CONSUME_CLAN_GOLD)
        {
        }

        public string userId { get; set; }
        public int gold { get; set; }
    }

    public class ConsumeClanGoldResponse : BaseResponse
    {
        public ConsumeClanGoldResponse() : base()
        {
        }

        public long gold { get; set; }
    }
}
