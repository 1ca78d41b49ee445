using System;
using UnityEngine;

/// <summary>
/// Asks the server whether this version of the game must be updated; the callback gets the answer
/// and the message to show (false when the server could not answer).
/// </summary>
public class CheckVersionUpdate : RequestBehaviour<CheckVersionRequest, CheckVersionResponse>
{
    private Action<bool, string> result;

    public void Request(Action<bool, string> result)
    {
        this.result = result;
        CheckVersionRequest request = new CheckVersionRequest();
        request.version = Application.version;
        request.platform = Application.platform.ToString();
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result.Invoke(false, error);
    }

    public override void Process(CheckVersionResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(data.needUpdate, data.message);
        }
        else
        {
            result.Invoke(false, string.Empty);
        }
    }
}
