using System.Collections.Generic;
using BraroTo.Message;

namespace BraroTo.Message.Impl.Leaderboard
{
    /// <summary>
    /// Asks the game's server for the top players of the whole game.
    /// </summary>
    public class ReadTopGlobalRequest : BaseRequest
    {
        public ReadTopGlobalRequest() : base(AbiRequestType.READ_TOP_GLOBAL)
        {
        }

        public string id { get; set; }
        public int size { get; set; }
    }

    public class ReadTopGlobalResponse : BaseResponse
    {
        public ReadTopGlobalResponse() : base()
        {
        }

        public List<User> users { get; set; }
    }
}
