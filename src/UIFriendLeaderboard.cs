using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// A player's profile popup: avatar, name, progress, PvP points, VIP, clan and the global and
/// country ranks; isMe tells whether the profile is the player's own.
/// </summary>
public class UIFriendLeaderboard : SingletonPopup<UIFriendLeaderboard>
{
    public Image avatar;
    public Text txtName;
    public Text txtLevel;
    public Text txtPvPPoint;
    public Text txtVip;
    public Text txtClanName;
    public Image clanAvatar;
    public Text txtRankGlobal;
    public Text txtRankCountry;
    public GameObject objMe;
    public Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show(User user, Sprite avatarSprite, bool isMe, string rankGlobal, string rankCountry)
    {
        avatar.sprite = avatarSprite;
        txtName.text = user.n;
        txtLevel.text = user.c.ToString();
        txtPvPPoint.text = user.pvpPoint.ToString("N0");
        txtVip.text = user.vip.ToString();
        txtClanName.text = user.clanName;
        clanAvatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(user.clanAvatar, user.clanAvatarVip);
        txtRankGlobal.text = rankGlobal;
        txtRankCountry.text = rankCountry;
        objMe.SetActive(isMe);
        Show();
    }
}
