using BraroTo.Message;

/// <summary>
/// Sends the player's event coins and event level.
/// </summary>
public class PushEventRequest : BaseRequest
{
    public PushEventRequest() : base(AbiRequestType.PUSH_EVENT)
    {
    }

    public string userId { get; set; }
    public string name { get; set; }
    public string eventName { get; set; }
    public int coin { get; set; }
    public int level { get; set; }
}

public class PushEventResponse : BaseResponse
{
    public PushEventResponse() : base()
    {
    }
}
