/// <summary>
/// Asks to enter a survival room.
/// </summary>
public class JoinPvPSurvivalRequest : BraroTo.Message.BaseRequest
{
    public JoinPvPSurvivalRequest() : base(BraroTo.Message.AbiRequestType.JOIN_PVP_SURVIVAL)
    {
    }

    public string id { get; set; }
    public string name { get; set; }
    public int roomIndex { get; set; }
}

/// <summary>
/// The survival room entered.
/// </summary>
public class JoinPvPSurvivalResponse : BraroTo.Message.BaseResponse
{
    public JoinPvPSurvivalResponse() : base()
    {
    }

    public PvPSurvivalRoom room { get; set; }
}
