/*
 * Fills one row of a clan member list and handles its actions. ShowUi stores the member, writes
 * name, point, gold and rank, shows how long ago the member was active, marks the leader, and
 * shows the kick and transfer buttons only when the viewer is leader and the row is someone else.
 * Tapping the avatar loads that user's profile into a leaderboard popup; kich and tranfer each ask
 * for confirmation and then send a request for the stored member, with a waiting popup shown until
 * a callback closes it. ShowUi must run before any button is used, since every action reads
 * member.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ABIPlugins;
using Localization;
using BraroTo.Message.Impl;

public class ShowMemberInfor : MonoBehaviour
{
    public Image avatar;
    public Text name;
    public Text point;
    public Text gold;
    public Text top;
    public Image leader;
    public Button kich;
    public Button tranfer;
    private Button btnAvatar;
    public Text timeLastActive;
    public Image stateUser;
    private Clan.MemberInfo member;

    /// <summary>
    /// Listeners are added once; kich and tranfer may be unassigned and are then skipped, but
    /// avatar must carry a Button component.
    /// </summary>
    void Start()
    {
        if (kich != null)
            kich.onClick.AddListener(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt122"), Kich, null);
            });
        
        if (tranfer != null)
            tranfer.onClick.AddListener(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt123"), Comission, null);
            });

        avatar.gameObject.GetComponent<Button>().onClick.AddListener(ClicKAvatar);
    }

    public void ClicKAvatar()
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        // Both CallbackClickAvatar overloads are passed and matched by parameter type: the
        // response overload opens the profile, the bool overload only closes the waiting popup.
        DungRequestBehaviour.mProfileBehaviour.RequestData(member.userId, CallbackClickAvatar, CallbackClickAvatar);
    }

    void CallbackClickAvatar(GetUserScoreResponse result)
    {
        User user = Singleton<DungRequestBehaviour>.Instance.ConvertToUser(result.user);

        // The profile popup opens from the Hide callback, after the waiting popup closes, and
        // reuses the sprite already loaded into this row's avatar.
        SingletonPopup<UIWating>.Instance.Hide(()=> {
            SingletonPopup<UIFriendLeaderboard>.Instance.Show(user, avatar.sprite, false, result.rankGlobal, result.rankCountry);
        });
    }

    void CallbackClickAvatar(bool result)
    {
        SingletonPopup<UIWating>.Instance.Hide();
    }

    /// <summary>
    /// _top is zero-based; the label shows _top + 1, so index 0 reads 1.
    /// </summary>
    public void ShowUi(Clan.MemberInfo memberInfor, int _top)
    {
        if (timeLastActive != null)
        {
            // An actTime of 0 hides the activity label and leaves stateUser's colour unchanged.
            if (memberInfor.actTime != 0)
            {
                var t = ItemManager.ConvertTimestampToUTCtime(memberInfor.actTime);
                // Elapsed time is measured against TimeGoogle() and the largest whole unit is
                // shown. For example 26 hours gives 1 with the days text and gray; 90 minutes
                // gives 1 with the hours text, still gray; 5 minutes gives 5 with the minutes text
                // and green; under a minute uses a fixed text and green.
                var timeOld = Singleton<TimeFromToGoogle>.Instance.TimeGoogle() - t;

                if (timeOld.TotalDays >= 1)
                {
                    this.timeLastActive.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt124", (int)timeOld.TotalDays, null);
                    this.stateUser.color = Color.gray;
                }
                else if (timeOld.TotalHours >= 1)
                {
                    this.timeLastActive.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt125", (int)timeOld.TotalHours, null);
                    this.stateUser.color = Color.gray;
                }
                else if (timeOld.TotalMinutes >= 1)
                {             
                    this.timeLastActive.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt126", (int)timeOld.TotalMinutes, null);

                    this.stateUser.color = Color.green;
                }
                else
                {              
                    this.timeLastActive.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt87");
      
                    this.stateUser.color = Color.green;
                }
                timeLastActive.gameObject.SetActive(true);
            }
            else
            {
                timeLastActive.gameObject.SetActive(false);
            }
        }

        member = memberInfor;
        Singleton<FBAvatarDownloader>.Instance.DownloadAvatar(avatar, memberInfor.userId);
        name.text = memberInfor.name;
        point.text = member.point.ToString("N0");
        gold.text = member.gold.ToString("N0");

        if (top != null)
        {
            top.text = (_top + 1).ToString();
        }

        if (GAMESTATE.idLeader == member.userId)
        {
            leader.gameObject.SetActive(true);
        }
        else
        {
            leader.gameObject.SetActive(false);
        }

        // Kick visibility is only managed inside this block, so on a row without tranfer the kich
        // button keeps whatever state the prefab gave it.
        if (tranfer != null)
        {
            if (GAMESTATE.user_id == GAMESTATE.idLeader)
            {
                if (memberInfor.userId != GAMESTATE.user_id)
                {
                    tranfer.gameObject.SetActive(true);
                    if (kich != null) kich.gameObject.SetActive(true);
                }
                else
                {
                    tranfer.gameObject.SetActive(false);
                    if (kich != null) kich.gameObject.SetActive(false);
                }
            }
            else
            {
                tranfer.gameObject.SetActive(false);
                if (kich != null) kich.gameObject.SetActive(false);
            }
        }      
    }

    /// <summary>
    /// Builds a relative picture path with optional query parameters; for example Getpicture("42",
    /// 100, null, "square") returns "/42/picture?g&amp;width=100&amp;type=square", and with no
    /// options the path gets no query at all.
    /// </summary>
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string href = string.Format("/{0}/picture", facebookID);
        string str = !width.HasValue ? string.Empty : "&width=" + width.ToString();
        str += !height.HasValue ? string.Empty : "&height=" + height.ToString();
        str += type == null ? string.Empty : "&type=" + type;
        if (onlyURL)
            str += "&redirect=false";
        if (str != string.Empty)
            href = (href + "?g" + str);
        return href;
    }

    /// <summary>
    /// Acts on member from the last ShowUi; the bool callback handles success and the string
    /// callback reports the returned message.
    /// </summary>
    public void Kich()
    {
        Debug.Log("kich Action");
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mKichMember.Request(member.userId, CallbackKich, Callback);
    }

    public void Comission()
    {
        Debug.Log("Comission Action");
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mRelinquishLeader.Request(member.userId, CallbackComission, Callback);
    }

    void CallbackKich(bool result)
    {
        Debug.Log("Kich Call BACk" + result);
        // On success the row deactivates itself rather than rebuilding the member list.
        if (result)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_success"));
            Singleton<AnalysticManager>.Instance.KichUserClan();
            this.gameObject.SetActive(false);
        }
    }

    void CallbackComission(bool result)
    {
        Debug.Log("Comission Call BACk" + result);
        if (result)
        {
            // After a transfer the screen backs out and InitClan reloads clan state, since the
            // leader-only buttons shown across the list no longer match.
            Singleton<ClanHomeManager>.Instance.BackAction();
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_success"));
            Singleton<AnalysticManager>.Instance.TranferLeaderClan();
            Singleton<DungRequestBehaviour>.Instance.InitClan();
        }
    }

    /// <summary>
    /// Shared error path for both requests: closes the waiting popup showing the returned message.
    /// </summary>
    void Callback(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result);
    }
}
