/*
 * PvP history popup for one user: Show sets the avatar, name and clan header, fills one history
 * row per result, then opens the popup.
 */
using System.Collections.Generic;
using BraroTo.Data;
using UnityEngine;
using UnityEngine.UI;

public class UiUserPvPHistory : ABIPlugins.SingletonPopup<UiUserPvPHistory>
{

    public Image userAvatar;
    public Image clanAvatar;
    public Text nameUser;
    public Text nameClan;
    public Button btnClose;
    public List<ShowUserPvPHistory> listShow = new List<ShowUserPvPHistory>();


    public void Show(List<PvPUserHistory> result, User thisUser)
    {
        FBAvatarDownloader.Instance.DownloadAvatar(userAvatar, thisUser.k);
        // A clanAvatar of 0 hides the clan name and icon; any other value shows them with the
        // sprite from GetAvatarClan.
        if (thisUser.clanAvatar != 0)
        {
            nameClan.gameObject.SetActive(true);
            clanAvatar.gameObject.SetActive(true);
            nameClan.text = thisUser.clanName;
            clanAvatar.sprite = GAMESTATE.Instance.GetAvatarClan(thisUser.clanAvatar, thisUser.clanAvatarVip);
        }
        else
        {
            nameClan.gameObject.SetActive(false);
            clanAvatar.gameObject.SetActive(false);
        }
        nameUser.text = thisUser.n;

        int c = result.Count;
        if (c > 0)
        {
            Debug.Log("count Player " + result[0].opIds.Count);
        }
        // Rows are filled by index and not activated here, so listShow needs at least as many rows
        // as there are results.
        for (int i = 0; i < c; i++)
        {
            listShow[i].Show(result[i]);
        }
        Show();
    }

    void Close()
    {
        base.Hide();
    }
}
