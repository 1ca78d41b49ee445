/*
 * Popup for Facebook login and friend-invite rewards. It has four tiers that unlock at 1, 3, 10
 * and 20 friends. CheckFriendReward runs from Start and sets each tier's sprites and its checkget
 * flag. A tier is claimable only when the player is logged in, has reached the friend count and
 * has no "GoldInviteN" flag set to 1 in PlayerPrefs. Each ClickClaim handler grants its reward
 * only when its checkget flag is true. It then clears the flag and writes the PlayerPrefs key, so
 * the tier stays claimed on later openings. ClickLogin either starts login or sends invites, and
 * Update relabels the button once login completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using System.Collections.Generic;
using ABIPlugins;

public class UILoginFBReward : ABIPlugins.SingletonPopup<UILoginFBReward>
{
    public List<Button> listBtnClaim;
    public List<Image> listImgClaim;
    public List<Image> listImgGold;
    public Button btnLogin;
    public GameObject goldFB;
    public Sprite sprEnable;
    public Sprite sprDisable;
    public Sprite sprGoldEnable;
    public Sprite sprGoldDisable;
    public Text txtFriend;
    public Text txtLogin;
    public Button btnClose;

    /// <summary>
    /// Set when this popup starts a login, so Update knows to change the button label once the
    /// login completes.
    /// </summary>
    bool check = false;

    /// <summary>
    /// One flag per tier, in the same order as listBtnClaim and listImgClaim. True means the tier's
    /// reward can be claimed right now.
    /// </summary>
    bool[] checkget = new bool[] { false, false, false, false };
    // Use this for initialization
    void Start ()
    {                
        btnLogin.onClick.AddListener(() => ClickLogin());
        btnClose.onClick.AddListener(() => ClickClose());
        CheckFriendReward();
    }
    public void CheckFriendReward()
    {
        // The gold badge and login label show only until "FirstLoginFB" has been set to something
        // other than 0.
        if (PlayerPrefs.GetInt("FirstLoginFB", 0) == 0)
        {
            goldFB.SetActive(true);
            txtLogin.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_login);
        }
        else
        {
            goldFB.SetActive(false);
        }
        // Every call adds another listener to each button. The checkget flags keep a repeated
        // listener from granting a reward twice.
        listBtnClaim[0].onClick.AddListener(() => ClickClaim1());
        listBtnClaim[1].onClick.AddListener(() => ClickClaim2());
        listBtnClaim[2].onClick.AddListener(() => ClickClaim3());
        listBtnClaim[3].onClick.AddListener(() => ClickClaim4());
        // Flags start false so that a tier counts as claimable only if the checks below turn it
        // on.
        checkget[0] = false;
        checkget[1] = false;
        checkget[2] = false;
        checkget[3] = false;
        if (FBManager.Instance.isLogin)
        {
           int friendcount = FBManager.Instance.countFriend;
            txtFriend.text = friendcount + "";
            txtLogin.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_invite_fr);
            // The thresholds add up. For example, 5 friends qualifies tiers 0 and 1 but not tiers
            // 2 or 3. Tiers below their threshold keep whatever claim sprite they already had.
            if (friendcount >= 1)
            {
                listImgGold[0].sprite = sprGoldEnable;
                // A reached tier is claimable only if its PlayerPrefs key is still 0. A value of 1
                // means it was claimed earlier.
                if (PlayerPrefs.GetInt("GoldInvite1", 0) == 0)
                {
                    listImgClaim[0].sprite = sprEnable;
                    checkget[0] = true;
                }
                else
                {
                    listImgClaim[0].sprite = sprDisable;                    
                }
            }
            if (friendcount >= 3)
            {
                listImgGold[1].sprite = sprGoldEnable;
                if (PlayerPrefs.GetInt("GoldInvite2", 0) == 0)
                {
                    listImgClaim[1].sprite = sprEnable;
                    checkget[1] = true;
                }
                else
                {
                    listImgClaim[1].sprite = sprDisable;
                }
            }
            if (friendcount >= 10)
            {
                listImgGold[2].sprite = sprGoldEnable;
                if (PlayerPrefs.GetInt("GoldInvite3", 0) == 0)
                {
                    listImgClaim[2].sprite = sprEnable;
                    checkget[2] = true;
                }
                else
                {
                    listImgClaim[2].sprite = sprDisable;
                }
            }
            if (friendcount >= 20)
            {
                listImgGold[3].sprite = sprGoldEnable;
                if (PlayerPrefs.GetInt("GoldInvite4", 0) == 0)
                {
                    listImgClaim[3].sprite = sprEnable;
                    checkget[3] = true;
                }
                else
                {
                    listImgClaim[3].sprite = sprDisable;
                }
            }
        }
        else
        {
            // When the player is logged out, all four gold icons are dimmed. The checkget flags
            // stay false, so no tier can be claimed.
            txtFriend.text = "0";
            listImgGold[0].sprite = sprGoldDisable;
            listImgGold[1].sprite = sprGoldDisable;
            listImgGold[2].sprite = sprGoldDisable;
            listImgGold[3].sprite = sprGoldDisable;
        }
    }

    /// <summary>
    /// Builds the key by plain string concatenation. For example, ("u1", 2) gives "u1GoldInvite2".
    /// </summary>
    public static string GetFBInviteClaimRef(string userId, int index)
    {
        return userId + "GoldInvite" + index;
    }

    void ClickClose()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    public void Show()
    {
        Show(null,true,null);
    }

    void ClickClaim1()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The flag is cleared and the PlayerPrefs key is written in the same step as the grant.
        // This stops a second tap, or a later reopen, from paying the reward again.
        if (checkget[0])
        {
            GoldInapp.Instance.UpdateGold(1000, CollectGold.InviteFriends);
            checkget[0] = false;
            listImgClaim[0].sprite = sprDisable;
            PlayerPrefs.SetInt("GoldInvite1", 1);
            AnalysticManager.Instance.FriendClaim(1);
            UIRewardAll.instance.ShowGold(1000);
        }        
    }
    void ClickClaim2()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (checkget[1])
        {
            GoldInapp.Instance.UpdateGold(3000, CollectGold.InviteFriends);
            GoldInapp.Instance.UpdateCrystal(2, CollectCrystal.InviteFriends);
            checkget[1] = false;
            listImgClaim[1].sprite = sprDisable;
            PlayerPrefs.SetInt("GoldInvite2", 1);
            ItemManager.Instance.AddNormalChest(1, CollectChest.InviteFB);
            AnalysticManager.Instance.FriendClaim(3);
            // The ids and amounts are paired by position. The amounts 3000, 2 and 1 match the
            // gold, crystals and chest granted above.
            int[] a= {1,2,24};
            int[] b = { 3000, 2,1};
            UIRewardAll.instance.ShowItem(a, b);
        }
    }
    void ClickClaim3()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (checkget[2])
        {
            GoldInapp.Instance.UpdateGold(10000, CollectGold.InviteFriends);
            GoldInapp.Instance.UpdateCrystal(10, CollectCrystal.InviteFriends);
            checkget[2] = false;
            listImgClaim[2].sprite = sprDisable;
            PlayerPrefs.SetInt("GoldInvite3", 1);
            ItemManager.Instance.AddNormalChest(2, CollectChest.InviteFB);
            AnalysticManager.Instance.FriendClaim(10);
            int[] a = { 1, 2, 24 };
            int[] b = { 10000, 10,2};
            UIRewardAll.instance.ShowItem(a, b);
        }
    }
    void ClickClaim4()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (checkget[3])
        {
            GoldInapp.Instance.UpdateGold(30000, CollectGold.InviteFriends);
            GoldInapp.Instance.UpdateCrystal(20, CollectCrystal.InviteFriends);
            checkget[3] = false;
            listImgClaim[3].sprite = sprDisable;
            PlayerPrefs.SetInt("GoldInvite4", 1);
            ItemManager.Instance.AddEpicChest(1, CollectChest.InviteFB);
            AnalysticManager.Instance.FriendClaim(20);
            int[] a = { 1, 2, 25 };
            int[] b = { 30000, 20, 1 };
            UIRewardAll.instance.ShowItem(a, b);
        }
    }
    /// <summary>
    /// When logged in, the same button sends invites. Otherwise it starts a login and sets check,
    /// so the label can switch later.
    /// </summary>
    void ClickLogin()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(FBManager.Instance.isLogin)
        {
            FBManager.Instance.Invitefriend();
        }
        else
        {
            FBManager.Instance.OnLoginClick(null);
            check = true;
        }                           
    }
    void Update()
    {
        // Polls every frame, because the login finishes later. The label changes once, and check
        // is then cleared.
        if(FBManager.Instance.isLogin && check)
        {
            txtLogin.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_invite_fr);
            check = false;
        }
    }
    
}
