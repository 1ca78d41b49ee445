namespace BraroTo.Message
{
    /// <summary>
    /// A request to the game server: the type tells the server which call it is; the subclasses add
    /// the call's fields, sent as a MessagePack map keyed by member name.
    /// </summary>
    public class BaseRequest
    {
        public BaseRequest(AbiRequestType type)
        {
            this.type = type;
        }

        public AbiRequestType type { get; set; }
    }
}
