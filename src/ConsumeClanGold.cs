/*
 * Posts the gold to spend with the player's id and reports through two stored callbacks: result
 * gets true or false, and resultString gets the error text. On success the member's clan gold in
 * GAMESTATE takes the value the server returns.
 */
using System;
using Clan;

/// <summary>
/// Spends the member's clan gold in the clan shop; the clan gold left comes back from the server.
/// </summary>
public class ConsumeClanGold : ClanRequestBehaviour<ConsumeClanGoldRequest, ConsumeClanGoldResponse>
{
    /// <summary>
    /// Both callbacks are kept until the answer arrives, and a second Request made before then
    /// replaces them.
    /// </summary>
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(int gold, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ConsumeClanGoldRequest request = new ConsumeClanGoldRequest();
        request.userId = GAMESTATE.user_id;
        request.gold = gold;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(ConsumeClanGoldResponse data)
    {
        if (data != null && data.status == 0)
        {
            // The gold is set rather than subtracted, so the server's remaining amount is taken as
            // it is.
            GAMESTATE.memberInfo.gold = data.gold;
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
