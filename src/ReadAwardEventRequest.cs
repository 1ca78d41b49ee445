using BraroTo.Message;

/// <summary>
/// Reads the award the player has won in an event (0 for none).
/// </summary>
public class ReadAwardEventRequest : BaseRequest
{
    public ReadAwardEventRequest() : base(AbiRequestType.READ_AWARD_EVENT)
    {
    }

    public string userId { get; set; }
    public string eventName { get; set; }
}

public class ReadAwardEventResponse : BaseResponse
{
    public ReadAwardEventResponse() : base()
    {
    }

    public int award { get; set; }
}
