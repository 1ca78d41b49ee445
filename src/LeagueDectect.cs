/*
 * Shows the current tournament league's name and icon when the object starts. It converts the
 * 1-based ItemManager.tournamentLeague into the 0-based index that both use, so tournamentLeague
 * must be at least 1.
 */
using Localization;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class LeagueDectect : MonoBehaviour
{
    private void Start()
    {
        int leagueIndex = ItemManager.tournamentLeague - 1;
        this.UpdateChampions(leagueIndex);
        this.leagueIcon.ChangeImageUI(leagueIndex, true);
    }

    private void UpdateChampions(int index)
    {
        string[] leagueNames = RoomManager.LeagueName();
        if (this.champions != null)
        {
            this.champions.text = leagueNames[index];
        }
    }

    public Text champions;

    public ImageChange leagueIcon;
}
