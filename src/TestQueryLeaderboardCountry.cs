/*
 * Reads the top players of the player's country from the server. RequestLeaderBoardCountry stores
 * both callbacks and then posts the request, so the callbacks are already set when Process or
 * OnError runs.
 */
using System;
using System.Collections.Generic;
using BraroTo.Message.Impl.Leaderboard;
using Localization;

/// <summary>
/// Reads the top players of the player's country (FlagManager's) from the game's server before the
/// leaderboard scene opens; the scene shows users.
/// </summary>
public class TestQueryLeaderboardCountry : RequestBehaviour<ReadTopCountryRequest, ReadTopCountryResponse>
{
    /// <summary>
    /// Static and replaced only on a good reply, so a failed read leaves the previous list in
    /// place.
    /// </summary>
    public static List<User> users = new List<User>();

    Action<bool> onResult;
    Action<string> onError;

    public void RequestLeaderBoardCountry(Action<bool> onResult, Action<string> onError)
    {
        this.onResult = onResult;
        this.onError = onError;
        ReadTopCountryRequest req = new ReadTopCountryRequest();
        req.id = GAMESTATE.user_id;
        req.country = TSingleton<FlagManager>.Instance.GetMyContryCode();
        // Uses the same size as the global board, so both lists hold up to 30 players.
        req.size = TestQueryLeaderboard.TOP_SIZE;
        PostRequest(req, 3, 1);
    }

    public override void OnError(string error)
    {
        onError(error);
    }

    public override void Process(ReadTopCountryResponse data)
    {
        // Only status 0 with a users list counts as success; an empty list still succeeds.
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
