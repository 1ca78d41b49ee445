using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One clan battle request row: the other clan's avatar, name and points, and where the request
/// stands.
/// </summary>
public class ShowListSendClanPvPReq : MonoBehaviour
{
    public Image avatar;
    public Text txtName;
    public Text txtPoint;
    public Text txtStatus;

    public void Show(ClanPvPReq req)
    {
        avatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(req.avatar, req.avatarVip);
        txtName.text = req.clanName;
        txtPoint.text = req.clanPoint.ToString("N0");
        txtStatus.text = req.status.ToString();
    }
}
