using System.Collections.Generic;
using BraroTo.Message;

namespace BraroTo.Message.Impl.Leaderboard
{
    /// <summary>
    /// Asks the game's server for the top players of one country.
    /// </summary>
    public class ReadTopCountryRequest : BaseRequest
    {
        public ReadTopCountryRequest() : base(AbiRequestType.READ_TOP_COUNTRY)
        {
        }

        public string id { get; set; }
        public string country { get; set; }
        public int size { get; set; }
    }

    public class ReadTopCountryResponse : BaseResponse
    {
        public ReadTopCountryResponse() : base()
        {
        }

        public List<User> users { get; set; }
    }
}
