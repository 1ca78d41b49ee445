using BraroTo.Message;

/// <summary>
/// Reads the event on now: its name and when it starts, ends and closes (ms since 1970).
/// </summary>
public class ReadEventInfoRequest : BaseRequest
{
    public ReadEventInfoRequest() : base(AbiRequestType.READ_EVENT_INFO)
    {
    }

    public string userId { get; set; }
}

public class ReadEventInfoResponse : BaseResponse
{
    public ReadEventInfoResponse() : base()
    {
    }

    public string name { get; set; }
    public long start { get; set; }
    public long end { get; set; }
    public long close { get; set; }
}
