/*
 * Asks the clan server for the clan shop and hands the answer to the callbacks that Request
 * stores. The int callback gets the resets left when the status is zero. The string callback gets
 * an error text otherwise, or when the request fails.
 */
using System;
using Clan;

/// <summary>
/// Opens the clan shop: the int callback gets the shop resets left, the string callback an
/// error.
/// </summary>
public class GetInforMarket : ClanRequestBehaviour<ReadClanMarketRequest, ReadClanMarketResponse>
{
    private Action<int> result;
    private Action<string> resultString;

    /// <summary>
    /// Calling again before an answer replaces both callbacks, so only the latest caller hears
    /// back.
    /// </summary>
    public void Request(Action<int> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ReadClanMarketRequest request = new ReadClanMarketRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(ReadClanMarketResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(data.resetRemain);
        }
        else
        {
            // A null response gives the plain text "Error"; any other non-zero status is turned
            // into its clan status text.
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
