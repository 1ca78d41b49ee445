using UnityEngine;

/// <summary>
/// Asks the server to move the data of the account played before to the account just logged in.
/// </summary>
public class TranferAcount : RequestBehaviour<TransferAccountRequest, TransferAccountResponse>
{
    public void Request(string oldId, string newId, string name)
    {
        TransferAccountRequest request = new TransferAccountRequest();
        request.oldId = oldId;
        request.newId = newId;
        request.name = name;
        PostRequest(request, 5, 1);
    }

    public override void Process(TransferAccountResponse data)
    {
        Debug.Log("TranferAcount " + (data != null ? data.status : -1));
    }
}
