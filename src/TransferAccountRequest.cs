using BraroTo.Message;

/// <summary>
/// Moves a player's data from the id played before to the id just logged in.
/// </summary>
public class TransferAccountRequest : BaseRequest
{
    public TransferAccountRequest() : base(AbiRequestType.TRANSFER_ACCOUNT)
    {
    }

    public string oldId { get; set; }
    public string newId { get; set; }
    public string name { get; set; }
}

public class TransferAccountResponse : BaseResponse
{
    public TransferAccountResponse() : base()
    {
    }
}
