using BraroTo.Message;
using System.Collections.Generic;

/// <summary>
/// Reads an event's ranking by coins and the player's rank in it.
/// </summary>
public class ReadTopEventRequest : BaseRequest
{
    public ReadTopEventRequest() : base(AbiRequestType.READ_TOP_EVENT)
    {
    }

    public string userId { get; set; }
    public string eventName { get; set; }
    public int size { get; set; }
}

public class ReadTopEventResponse : BaseResponse
{
    public ReadTopEventResponse() : base()
    {
    }

    public List<EventUser> records { get; set; }
    public string rank { get; set; }
}
