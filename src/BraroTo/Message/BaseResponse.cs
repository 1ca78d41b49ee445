namespace BraroTo.Message
{
    /// <summary>
    /// The game server's answer: status 0 is success, any other value is an error code (ClanStt for
    /// the clan calls).
    /// </summary>
    public class BaseResponse
    {
        public BaseResponse()
        {
        }

        public int status { get; set; }
    }
}
