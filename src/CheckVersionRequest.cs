using BraroTo.Message;

/// <summary>
/// Asks the game server whether this version of the game must be updated, with the message to show.
/// </summary>
public class CheckVersionRequest : BaseRequest
{
    public CheckVersionRequest() : base(AbiRequestType.CHECK_VERSION)
    {
    }

    public string version { get; set; }
    public string platform { get; set; }
}

public class CheckVersionResponse : BaseResponse
{
    public CheckVersionResponse() : base()
    {
    }

    public bool needUpdate { get; set; }
    public string message { get; set; }
}
