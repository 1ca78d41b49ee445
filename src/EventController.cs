/*
 * Drives two main-menu buttons from shared game state every frame: the rent-gun or live-ops
 * button, and the timed-event button, whose sprite and countdown text follow TimeEvent.status and
 * TimeEvent.seconds. Start wires the click handlers, caches the event button's Image and runs a
 * one-time boss value update. ClickEvent does nothing until Update has seen status 2 or 3, because
 * only that sets IsClickEvent. A click then checks the Facebook login and the campaign level,
 * chains the event-info and award requests, and loads the Event scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using ABIPlugins;

public class EventController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; if several instances wake, the last one to do so is the one kept here.
    /// </summary>
    public static EventController instance;
    public Sprite Eventstart;
    public Sprite BeforeEvent;
    public Sprite AfterEvent;
    public Text txtDay, txtMinute;
    public Button btnEvent, btnRentOrLiveOps;
    /// <summary>
    /// Totalsecond, day, housr and minutes are recomputed every frame in Update from
    /// TimeEvent.seconds, so values set in the Inspector are overwritten and act only as outputs.
    /// </summary>
    public int Totalsecond;
    public int minutes;
    public int housr;
    public int day;
    /// <summary>
    /// Becomes true once Update sees status 2 or 3. Nothing in this class sets it back to false, so
    /// the button stays clickable from then on.
    /// </summary>
    bool IsClickEvent;
    Image imgEvent;
    /// <summary>
    /// Localized suffix placed after the day count in Update, so 2 days shows as "2" followed by
    /// this text.
    /// </summary>
    private string strDay;
    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        btnRentOrLiveOps.onClick.AddListener(ClickRentOrLiveOps);
        // Cached here because Update swaps this Image's sprite every frame, and Unity runs Start
        // before the first Update.
        imgEvent = btnEvent.GetComponent<Image>();
        btnEvent.onClick.AddListener(ClickEvent);
        Updateboss_V2();
        strDay = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_event_day, string.Empty);
    }
    public void Updateboss_V2()
    {

        // The PlayerPrefs flag limits UpdateValueBoss to one run per saved data store. After the
        // flag is set to 1, later calls return without doing anything.
        if (PlayerPrefs.GetInt("checkupdate_v2", 0) == 0)
        {

            ItemManager.Instance.UpdateValueBoss();
            PlayerPrefs.SetInt("checkupdate_v2", 1);
        }
    }
	// Update is called once per frame
	void Update ()
    {

        // The button is shown when the rent-gun check passes and a rent pack is owned, or when
        // live ops are on. Otherwise it is hidden again on every frame.
        if ((ItemManager.isCheckRentGun && GAMESTATE._has_rentpack == 1) || GAMESTATE.hasLiveOps == 1)
        {
            if (!btnRentOrLiveOps.gameObject.activeInHierarchy)
            {
                btnRentOrLiveOps.gameObject.SetActive(true);
            }
        }
        else
        {
            btnRentOrLiveOps.gameObject.SetActive(false);
        }
        // Status 0 hides the event button, and 1, 2 and 3 pick the before, running and after
        // sprites. SetNativeSize resizes the button to each sprite's own dimensions.
        if (TimeEvent.status == 0)
        {
            btnEvent.gameObject.SetActive(false);
        }
        else
        {
            if (!btnEvent.gameObject.activeInHierarchy)
            {
                btnEvent.gameObject.SetActive(true);
            }
            if (TimeEvent.status == 1)
            {
                imgEvent.sprite = BeforeEvent;
                imgEvent.SetNativeSize();
            }
            else if (TimeEvent.status == 2)
            {
                imgEvent.sprite = Eventstart;
                imgEvent.SetNativeSize();
                IsClickEvent = true;

            }
            else if (TimeEvent.status == 3)
            {
                imgEvent.sprite = AfterEvent;
                imgEvent.SetNativeSize();
                IsClickEvent = true;
            }
            // Example with integer division: 93784 seconds gives day 1 (93784/3600 = 26, then /24
            // = 1), housr 2 ((93784 - 86400)/3600) and minutes 3 ((7384 - 7200)/60).
            Totalsecond = TimeEvent.seconds;
            day = Totalsecond / 3600 / 24;
            housr = (Totalsecond - day * 24 * 3600) / 3600;
            minutes = (Totalsecond - day * 24 * 3600 - housr * 3600) / 60;

            // With at least one day left, only the day text is written. Below one day the day text
            // is cleared and txtMinute shows zero-padded hours and minutes, so 5400 seconds
            // becomes 01:30.
            if (day > 0)
            {
                txtDay.text = string.Format("{0}" + strDay, day.ToString());
            }
            else
            {
                txtDay.text = null;
                if (housr >= 10)
                {
                    if (minutes >= 10)
                    {
                        txtMinute.text = string.Format("{0}:{1}", housr.ToString(), minutes.ToString());
                    }
                    else if (minutes < 10)
                    {
                        txtMinute.text = string.Format("{0}:0{1}", housr.ToString(), minutes.ToString());
                    }

                }
                else if (housr < 10)
                {
                    if (minutes >= 10)
                    {
                        txtMinute.text = string.Format("0{0}:{1}", housr.ToString(), minutes.ToString());
                    }
                    else if (minutes < 10)
                    {
                        txtMinute.text = string.Format("0{0}:0{1}", housr.ToString(), minutes.ToString());
                    }
                }
            }
        }
    }
    /// <summary>
    /// The rent pack wins when both flags are on. The button is hidden after the click, but Update
    /// shows it again on the next frame while its show condition still holds.
    /// </summary>
    void ClickRentOrLiveOps()
    {
        if (GAMESTATE._has_rentpack == 1)
        {
            ABIPlugins.SingletonPopup<UIRentGun>.Instance.Show();
        }
        else if (GAMESTATE.hasLiveOps == 1)
        {
            ABIPlugins.SingletonPopup<UILiveOps>.Instance.Show();
        }
        btnRentOrLiveOps.gameObject.SetActive(false);
    }

    public void ClickEvent()
    {
        Debug.Log("Vaof ddaay" + IsClickEvent);
        Debug.Log(TimeEvent.status + "time status");
        // Clicks made before the event reaches status 2 or 3 are ignored and give no feedback.
        if (IsClickEvent == true)
        {
            // The click sound plays only when an object named SoundClick exists in the scene.
            if (GameObject.Find("SoundClick"))
            {
                GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
            }
            Debug.Log(TimeEvent.status + "time status");
            ItemManager.isLoginFBInvite = false;
            // Without a Facebook login, the login popup opens instead. With a login, a campaign
            // level below 4 stops the flow with a localized message.
            if (FB.IsLoggedIn)
            {
                if (DecodeData.Get(GAMESTATE.LEVEL, 0) < 4)
                {
                    SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 3));
                    return;
                }

                // Each of the three paths below makes the same two-step request: event info first,
                // then the award. The award's int result is stored in GAMESTATE.CheckClamGive
                // before the Event scene loads, and the bool from the first request is not
                // inspected.
                if (!GAMESTATE.GetEvent)
                {
                    int a = PlayerPrefs.GetInt("CheckEvent");
                    if (TimeEvent.status == 3)
                    {
                        Debug.Log("Vaof ddaay");
                        // isHome is cleared before the requests start, so it is already false when
                        // the Event scene loads.
                        ItemManager.isHome = false;
                        DungRequestBehaviour.mGetInforEvent.RequestEventInfoRequest(delegate (bool callback)
                        {
                            DungRequestBehaviour.mGetAwardEvent.RequestAwardEvent(delegate (int callback1)
                            {
                                GAMESTATE.CheckClamGive = callback1;
                                WaitScene.Instance.LoadScene("Event");
                            });
                        });
                    }
                    else
                    {
                        Debug.Log("Vaof ddaay");
                        ItemManager.isHome = false;
                        DungRequestBehaviour.mGetInforEvent.RequestEventInfoRequest(delegate (bool callback)
                        {
                            DungRequestBehaviour.mGetAwardEvent.RequestAwardEvent(delegate (int callback1)
                            {
                                GAMESTATE.CheckClamGive = callback1;
                                WaitScene.Instance.LoadScene("Event");
                            });
                        });
                    }
                }
                else
                {
                    Debug.Log("LOgin");
                    ItemManager.isHome = false;
                    DungRequestBehaviour.mGetInforEvent.RequestEventInfoRequest(delegate (bool callback)
                    {
                        DungRequestBehaviour.mGetAwardEvent.RequestAwardEvent(delegate (int callback1)
                        {
                            GAMESTATE.CheckClamGive = callback1;
                            WaitScene.Instance.LoadScene("Event");
                        });
                    });
                }


            }
            else
            {
                SingletonPopup<PopupLoginFB>.Instance.Show();
            }
        }
    }
}
