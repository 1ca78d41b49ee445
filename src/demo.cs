using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Fills the rows of the leaderboard scene: the friends tab from the friends' scores loaded at
/// login (GAMESTATE.friend), the global tab from all the game's scores on Facebook. Rows left
/// over are hidden.
/// </summary>
public class demo : MonoBehaviour
{
    public leaderboad[] listLD;

    public void loadfrface()
    {
        Fill(GAMESTATE.friend);
    }

    public void loadlistall()
    {
        FB.API(QueryLeaderBoardFriendBehaviour.SCORES_QUERY, HttpMethod.GET, (result) =>
        {
            if (result.Error != null)
            {
                Debug.LogError(result.Error);
                return;
            }
            Fill(QueryLeaderBoardFriendBehaviour.ReadScores(result));
        });
    }

    private void Fill(List<User> users)
    {
        for (int i = 0; i < listLD.Length; i++)
        {
            bool used = i < users.Count;
            listLD[i].gameObject.SetActive(used);
            if (used)
            {
                listLD[i].profile = users[i];
                listLD[i].show();
            }
        }
    }
}
