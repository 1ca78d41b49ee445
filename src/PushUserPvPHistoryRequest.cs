using BraroTo.Message;

/// <summary>
/// Stores one PvP match in the player's history.
/// </summary>
public class PushUserPvPHistoryRequest : BaseRequest
{
    public PushUserPvPHistoryRequest() : base(AbiRequestType.PUSH_USER_PVP_HISTORY)
    {
    }

    public BraroTo.Data.PvPUserHistory history { get; set; }
}

public class PushUserPvPHistoryResponse : BaseResponse
{
    public PushUserPvPHistoryResponse() : base()
    {
    }
}
