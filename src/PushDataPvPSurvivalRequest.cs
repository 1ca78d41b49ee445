/// <summary>
/// Sends a survival player's progress.
/// </summary>
public class PushDataPvPSurvivalRequest : BraroTo.Message.BaseRequest
{
    public PushDataPvPSurvivalRequest() : base(BraroTo.Message.AbiRequestType.PUSH_DATA_PVP_SURVIVAL)
    {
    }

    public PvPSurvivalUser user { get; set; }
}

/// <summary>
/// The survival room as it is now.
/// </summary>
public class PushDataPvPSurvivalResponse : BraroTo.Message.BaseResponse
{
    public PushDataPvPSurvivalResponse() : base()
    {
    }

    public PvPSurvivalRoom room { get; set; }
}
