using System;
using System.Collections.Generic;
using BraroTo.Message.Impl.Leaderboard;
using Localization;

/// <summary>
/// Reads the top players of the whole game from the game's server before the leaderboard scene
/// opens; the scene shows users.
/// </summary>
public class TestQueryLeaderboard : RequestBehaviour<ReadTopGlobalRequest, ReadTopGlobalResponse>
{
    public const int TOP_SIZE = 30;

    public static List<User> users = new List<User>();

    Action<bool> onResult;
    Action<string> onError;

    public void RequestLeaderBoardGlobal(Action<bool> onResult, Action<string> onError)
    {
        this.onResult = onResult;
        this.onError = onError;
        ReadTopGlobalRequest req = new ReadTopGlobalRequest();
        req.id = GAMESTATE.user_id;
        req.size = TOP_SIZE;
        PostRequest(req, 3, 1);
    }

    public override void OnError(string error)
    {
        onError(error);
    }

    public override void Process(ReadTopGlobalResponse data)
    {
        if (data != null && data.status == 0 && data.users != null)
        {
            users = data.users;
            onResult(true);
        }
        else
        {
            onError(LocalizationManager.Instance.GetLocalizedValue("res_stt02"));
        }
    }
}
