using System.Collections.Generic;
using BraroTo.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One match of a player's PvP history: the stake, the points it moved, how long it lasted, and a
/// row for each opponent.
/// </summary>
public class ShowUserPvPHistory : MonoBehaviour
{
    public Text txtBet;
    public ImageChange betIcon;
    public Text txtChange;
    public Text txtPlayTime;
    public List<DetailUserPvPHistory> listOpponent = new List<DetailUserPvPHistory>();

    /// <summary>
    /// Opponents past the rows there are are not shown; unused rows are hidden.
    /// </summary>
    public void Show(PvPUserHistory history)
    {
        txtBet.text = history.bet.ToString("n0");
        if (betIcon != null)
        {
            betIcon.ChangeImageUI(history.betType == BetType.Crystal ? 0 : 1, false);
        }
        txtChange.text = history.change > 0 ? "+" + history.change : history.change.ToString();
        txtPlayTime.text = string.Format("{0:D2}:{1:D2}", history.playTime / 60, history.playTime % 60);
        int count = history.opIds != null ? history.opIds.Count : 0;
        for (int i = 0; i < listOpponent.Count; i++)
        {
            if (i < count)
            {
                // An opponent won when the player lost.
                int bestShip = history.opBestSpaceShip != null && i < history.opBestSpaceShip.Count ? history.opBestSpaceShip[i] : 0;
                listOpponent[i].Show(!history.win, history.opIds[i], history.opNames[i], history.opCp[i], history.opCountryCode[i], bestShip);
            }
            else
            {
                listOpponent[i].gameObject.SetActive(false);
            }
        }
        gameObject.SetActive(true);
    }
}
