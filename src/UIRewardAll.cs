/*
 * Drives the reward popup. The Show methods fill the icon row and the result rows. A coroutine
 * then plays the reward animation for 1.2 seconds and opens the result panel, unless only the
 * animation was asked for. Claiming can chain into one daily subscription reward per tier, and
 * that reward reuses ShowItem with the subscription header filled in. imgItem and itemReward are
 * indexed together, and sprItem is indexed by item type minus one, so the three lists must stay in
 * matching order and length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Firebase.Analytics;
using Localization;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardAll : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the popup through this, and the last instance to wake
    /// replaces any earlier one.
    /// </summary>
    public static UIRewardAll instance;

    public GameObject achivementNoti;
    /// <summary>
    /// Cached 2-second wait for the achievement notice, reused so repeated coroutines need not
    /// allocate a new yield instruction.
    /// </summary>
    private WaitForSeconds waitNoti;
    [Header("Reward")]
    public Button btnVideoX2;
    public GameObject uiReward;
    /// <summary>
    /// Icon row shown during the animation. DisableAll walks this list's count and also indexes
    /// itemReward with it, so itemReward needs at least as many entries.
    /// </summary>
    public List<Image> imgItem;
    /// <summary>
    /// Sprite table indexed by item type minus one: type 1 uses entry 0 and type 26 uses entry 25.
    /// It must hold at least as many entries as the highest type passed in.
    /// </summary>
    public List<Sprite> sprItem;
    [Header("Subscription")]
    public GameObject topSub;
    public Text txtTitleSub, txtTimeSub;
    [Header("Result")]
    public GameObject uiRewardResult;
    /// <summary>
    /// Result rows, one per awarded item, filled by index in step with imgItem.
    /// </summary>
    public List<ItemRewardAll> itemReward;
    /// <summary>
    /// Cached 1.2-second wait that sets how long the reward animation stays up before the result
    /// panel opens.
    /// </summary>
    private WaitForSeconds timeWait;
    private int numberSubActive;
    private Vector3 endPos = Vector3.zero;
    /// <summary>
    /// Gate read by ShowRewardSubscription; while false, claiming a reward never chains into
    /// subscription rewards.
    /// </summary>
    public bool isAllowShowSub;
    /// <summary>
    /// Each flag marks that its tier (1 gold, 2 crystal, 3 legendary) has been handled during this
    /// component's life, so a tier is tried at most once per instance.
    /// </summary>
    bool isShowSub1, isShowSub2, isShowSub3;
    /// <summary>
    /// Read by ClickSkipAnim; ShowOnlyAnim clears it and the other Show methods set it.
    /// </summary>
    bool isAllowSkip;

    void Awake()
    {
        instance = this;
        timeWait = new WaitForSeconds(1.2f);
        waitNoti = new WaitForSeconds(2f);
    }

    /// <summary>
    /// Every icon takes the sprite at (int)typeReward - 1, so an enum value of 3 shows sprItem[2].
    /// WaitHideAnim never opens uiRewardResult. Skipping is turned off, since ClickSkipAnim opens
    /// the result panel that this mode leaves hidden.
    /// </summary>
    public void ShowOnlyAnim(TypeRewardAll typeReward)
    {
        btnVideoX2.gameObject.SetActive(false);
        isAllowSkip = false;
        DisableAll();

        for (int i = 0; i < imgItem.Count; i++)
        {
            imgItem[i].gameObject.SetActive(true);
            imgItem[i].sprite = sprItem[(int)typeReward - 1];
        }

        StartCoroutine(WaitHideAnim());
    }

    /// <summary>
    /// Every icon shows the gold sprite (entry 0), but only the first result row is used. "n0" adds
    /// group separators for the current culture, so 15000 reads "15,000" under an English culture.
    /// </summary>
    public void ShowGold(int value, bool isOnlyAnim = false)
    {
        btnVideoX2.gameObject.SetActive(false);
        isAllowSkip = true;
        DisableAll();
        
        for (int i = 0; i < imgItem.Count; i++)
        {
            imgItem[i].gameObject.SetActive(true);
            imgItem[i].sprite = sprItem[0];
        }

        itemReward[0].gameObject.SetActive(true);
        itemReward[0].imgItem.sprite = sprItem[0];
        itemReward[0].txtValue.text = value.ToString("n0");
        StartCoroutine(WaitShowReward(isOnlyAnim));
    }

    /// <summary>
    /// Same flow as ShowGold, with the crystal sprite (entry 1) and an "x" prefix instead of
    /// separators, so 20 reads "x20".
    /// </summary>
    public void ShowCrystal(int value, bool isOnlyAnim = false)
    {
        btnVideoX2.gameObject.SetActive(false);
        isAllowSkip = true;
        DisableAll();

        for (int i = 0; i < imgItem.Count; i++)
        {
            imgItem[i].gameObject.SetActive(true);
            imgItem[i].sprite = sprItem[1];
        }

        itemReward[0].gameObject.SetActive(true);
        itemReward[0].imgItem.sprite = sprItem[1];
        itemReward[0].txtValue.text = "x" + value.ToString();
        StartCoroutine(WaitShowReward(isOnlyAnim));
    }

    /// <summary>
    /// itemType and valueItem are parallel arrays of 1-based item types and amounts. valueItem must
    /// be at least as long as itemType, and itemType no longer than imgItem or itemReward. With
    /// isRewardSub set, typeSub 1, 2 or 3 picks the tier title; any other typeSub leaves the title
    /// text as it was.
    /// </summary>
    public void ShowItem(int[] itemType, int[] valueItem, bool isRewardSub = false, bool isOnlyAnim = false, int typeSub = 0, string timeSub = null,int dayLeft=0)
    {
        btnVideoX2.gameObject.SetActive(false);
        isAllowSkip = true;
        DisableAll();

        // DisableAll has just hidden topSub, so the subscription header appears only on this path.
        if (isRewardSub)
        {
            topSub.SetActive(true);
            switch (typeSub)
            {
                case 1:
                    txtTitleSub.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_goldsub);
                    break;

                case 2:
                    txtTitleSub.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_crystalsub);
                    break;

                case 3:
                    txtTitleSub.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_legendarysub);
                    break;
            }
            // The localized day text takes dayLeft as its argument and the countdown is appended
            // after " - ", e.g. the day text for 3 followed by " - 5:3:9".
            txtTimeSub.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_day, dayLeft, null) + " - " + timeSub;
        }

        for (int i = 0; i < itemType.Length; i++)
        {
            imgItem[i].gameObject.SetActive(true);
            imgItem[i].sprite = sprItem[itemType[i] - 1];
            // Resizes each icon to its sprite's own pixel size; ShowGold and ShowCrystal do not do
            // this.
            imgItem[i].SetNativeSize();

            itemReward[i].gameObject.SetActive(true);
            itemReward[i].imgItem.sprite = sprItem[itemType[i] - 1];
            
            // An amount of 0 shows the localized unlock text instead of a number, ahead of the
            // type checks.
            if (valueItem[i] == 0)
            {
                itemReward[i].txtValue.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_unlock);
            }
            else if(itemType[i] == 1 || itemType[i] == 26)
            {
                // Types 1 and 26 are shown as grouped amounts and every other type as a count.
                // Example: types {1, 3, 4} with {15000, 2, 2} give "15,000", "x2", "x2".
                itemReward[i].txtValue.text = valueItem[i].ToString("n0");
            }
            else
            {
                itemReward[i].txtValue.text = "x" + valueItem[i].ToString();
            }
        }
        StartCoroutine(WaitShowReward(isOnlyAnim));
    }

    /// <summary>
    /// Hides all icons, result rows and the subscription header, so a new reward starts from a
    /// blank popup; rows the caller does not reactivate stay hidden.
    /// </summary>
    private void DisableAll()
    {
        for(int i = 0; i < imgItem.Count; i++)
        {
            imgItem[i].gameObject.SetActive(false);
            itemReward[i].gameObject.SetActive(false);
        }
        topSub.SetActive(false);
    }

    /// <summary>
    /// ShowRewardSubscription runs before the result panel is hidden. If it starts a new ShowItem,
    /// that call's coroutine reopens uiRewardResult after 1.2 seconds, so hiding it here does not
    /// cancel the chained reward.
    /// </summary>
    public void ClickClaim()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ShowRewardSubscription();
        uiRewardResult.SetActive(false);
        // One-shot flag: the daily gift follow-up opens once and the flag is cleared so later
        // claims do not repeat it.
        if (ItemManager.isRewardDailyGift)
        {
            UIDailyGiftNew.Instance.ShowPopupInapp();
            ItemManager.isRewardDailyGift = false;
        }
    }

    /// <summary>
    /// Handles at most one tier per call, checked in the order gold, crystal, legendary. Only tiers
    /// whose stored flag is 1 and that have not yet been handled qualify, so repeated calls step
    /// through the active tiers one at a time.
    /// </summary>
    public void ShowRewardSubscription()
    {
        if (isAllowShowSub)
        {
            Debug.Log(PlayerPrefs.GetInt(LocalPlayerPrefs.Golden_Subscription) + ": Gold" + PlayerPrefs.GetInt(LocalPlayerPrefs.Crystal_Subcription) + ":Crystal" + PlayerPrefs.GetInt(LocalPlayerPrefs.Legendary_Subscription) + ":Legendary");
            if (!isShowSub1 && PlayerPrefs.GetInt(LocalPlayerPrefs.Golden_Subscription) == 1)
            {
                // A stored value of 0 takes the ShowSubscription path with its table-driven daily
                // amounts. Otherwise only CheckConditionSub runs here, and this method does not
                // use its result.
                if (DecodeData.Get(ConstantData.NewGoldSub, 0) == 0)
                {
                    ShowSubscription(1);
                }
                else
                {
                    HandleSubscriptions.Instance.CheckConditionSub(SubscriptionState.GoldenSubscription);
                }
                // Hides the current result panel; a reward shown by ShowSubscription reopens it
                // from its own coroutine.
                uiRewardResult.SetActive(false);
                // Set even when no reward was shown, so this tier is not tried again during this
                // instance's life.
                isShowSub1 = true;
            }
            else if (!isShowSub2 && PlayerPrefs.GetInt(LocalPlayerPrefs.Crystal_Subcription) == 1)
            {
                if (DecodeData.Get("NewCrystalSub", 0) == 0)
                {
                    ShowSubscription(2);
                }
                else
                {

                    HandleSubscriptions.Instance.CheckConditionSub(SubscriptionState.CrystalSubcription);
                }
                uiRewardResult.SetActive(false);
                isShowSub2 = true;
            }
            else if (!isShowSub3 && PlayerPrefs.GetInt(LocalPlayerPrefs.Legendary_Subscription) == 1)
            {
                if (DecodeData.Get(ConstantData.NewLegendarySub, 0) == 0)
                {
                    ShowSubscription(3);
                }
                else
                {
                    HandleSubscriptions.Instance.CheckConditionSub(SubscriptionState.LegendarySubscription);
                }
                uiRewardResult.SetActive(false);
                isShowSub3 = true;
            }
        }
    }
    /// <summary>
    /// Grants a fixed daily reward for one tier when its stored flag is 1 and CheckConditionSub
    /// passes, then shows it on a seven-day count. Days left is 7 minus the days already counted,
    /// so 2 counted days give 5.
    /// </summary>
    private void ShowNewSub(int typeSub)
    {
        switch (typeSub)
        {
            case 1:
                if (PlayerPrefs.GetInt(LocalPlayerPrefs.Golden_Subscription) == 1 &&
                    HandleSubscriptions.Instance.CheckConditionSub(SubscriptionState.GoldenSubscription))
                {
                    HandleSubscriptions.Instance.GetAwardSubGold();
                    // Fixed pairs of item type and amount; under ShowItem's rules the gold set
                    // reads "15,000", "x2", "x2".
                    int[] itemType1 = new int[] { 1, 3, 4 };
                    int[] itemCount1 = new int[] { 15000, 2, 2 };

                    // ReadTimestamp receives the tier name and the current time; its result minus
                    // now is the countdown shown in the header.
                    TimeSpan t1 = ClientSubscriptionManager.Instance.ReadTimestamp(SubscriptionState.GoldenSubscription.ToString(), DateTime.Now) - DateTime.Now;
                    // Only hours, minutes and seconds are printed, unpadded, so 5 h 3 min 9 s
                    // reads "5:3:9" and any whole days in the span are dropped.
                    string time1 = string.Format("{0}:{1}:{2}", t1.Hours, t1.Minutes, t1.Seconds);

                    ShowItem(itemType1, itemCount1, true, false, 1, time1, 7 - PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInGoldSubscription, 0));

                }
                break;
            case 2:
                if (PlayerPrefs.GetInt(LocalPlayerPrefs.Crystal_Subcription) == 1 &&
                    HandleSubscriptions.Instance.CheckConditionSub(SubscriptionState.CrystalSubcription))
                {
                    HandleSubscriptions.Instance.GetAwardSubCrytal();
                    int[] itemType2 = new int[] { 2, 7, 5 };
                    int[] itemCount2 = new int[] { 20, 2, 2 };

                    TimeSpan t2 = ClientSubscriptionManager.Instance.ReadTimestamp(SubscriptionState.CrystalSubcription.ToString(), DateTime.Now) - DateTime.Now;
                    string time2 = string.Format("{0}:{1}:{2}", t2.Hours, t2.Minutes, t2.Seconds);

                    ShowItem(itemType2, itemCount2, true, false, 2, time2, 7 - PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInCrystalSubscription, 0));
                }
                break;
            case 3:

                if (PlayerPrefs.GetInt(LocalPlayerPrefs.Legendary_Subscription) == 1 &&
                    HandleSubscriptions.Instance.CheckConditionSub(SubscriptionState.LegendarySubscription))
                {
                    HandleSubscriptions.Instance.GetAwardSublegendary();
                    int[] itemType3 = new int[] { 24, 25, 6 };
                    int[] itemCount3 = new int[] { 3, 3, 2 };
                    TimeSpan t3 = ClientSubscriptionManager.Instance.ReadTimestamp(SubscriptionState.LegendarySubscription.ToString(), DateTime.Now) - DateTime.Now;
                    string time3 = string.Format("{0}:{1}:{2}", t3.Hours, t3.Minutes, t3.Seconds);
                    ShowItem(itemType3, itemCount3, true, false, 3, time3, 7 - PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInLegendarySubscription, 0));
                    
                }
                break;
        }
    }
    /// <summary>
    /// Shows a tier's daily reward, with amounts and plan length taken from
    /// ClientSubscriptionManager tables at the stored plan index. While the days counted are at
    /// most daySub[index], the reward is granted and shown if the stored flag is 1 and
    /// CheckSubscription passes. Once the count exceeds it, the flag is set to 0, so
    /// ShowRewardSubscription stops picking this tier.
    /// </summary>
    private void ShowSubscription(int typeSub)
    {
        switch (typeSub)
        {

            case 1:
                // Plan index read from stored data, default 0. It selects daySub and the matching
                // entries of dailyGold, dailyPower and dailySuper, so all of these arrays must
                // hold that index.
                int index = DecodeData.Get(ConstantData.TypeGoldSub, 0);
                // Uses <=, so the last day still pays out: with daySub[index] 7, a count of 7
                // shows the reward with 0 days left, and a count of 8 clears the flag.
                if (PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInGoldSubscription, 0) <= ClientSubscriptionManager.Instance.daySub[index])
                {
                    if (PlayerPrefs.GetInt(LocalPlayerPrefs.Golden_Subscription) == 1 &&
                        ClientSubscriptionManager.Instance.CheckSubscription(SubscriptionState.GoldenSubscription))
                    {
                        // The award is granted here; ShowItem only displays the amounts read from
                        // the tables below.
                        ClientSubscriptionManager.Instance.GetDailyAwardByGoldenSubscription();
                        int[] itemType1 = new int[] { 1, 3, 4 };
                        int[] itemCount1 = new int[] { ClientSubscriptionManager.Instance.dailyGold[index], ClientSubscriptionManager.Instance.dailyPower[index], ClientSubscriptionManager.Instance.dailySuper[index] };

                        TimeSpan t1 = ClientSubscriptionManager.Instance.ReadTimestamp(SubscriptionState.GoldenSubscription.ToString(), DateTime.Now) - DateTime.Now;
                        string time1 = string.Format("{0}:{1}:{2}", t1.Hours, t1.Minutes, t1.Seconds);
                        // Days left is the plan length minus the days counted, e.g. 30 and 4 give
                        // 26.
                        ShowItem(itemType1, itemCount1, true, false, 1, time1, ClientSubscriptionManager.Instance.daySub[index] - PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInGoldSubscription, 0));
                    }
                }
                else
                {
                    PlayerPrefs.SetInt(LocalPlayerPrefs.Golden_Subscription, 0);
                }
                break;
            case 2:
                // Same flow as the gold case, using the crystal plan index and the dailyCrystal,
                // dailyBomd and dailyShield tables.
                int index2 = DecodeData.Get(ConstantData.TypeCrystalSub, 0);
                if (PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInCrystalSubscription, 0) <= ClientSubscriptionManager.Instance.daySub[index2])
                {
                    if (PlayerPrefs.GetInt(LocalPlayerPrefs.Crystal_Subcription) == 1 &&
                        ClientSubscriptionManager.Instance.CheckSubscription(SubscriptionState.CrystalSubcription))
                    {
                        ClientSubscriptionManager.Instance.GetDailyAwardByCrystalSubscription();
                        int[] itemType2 = new int[] { 2, 7, 5 };
                        int[] itemCount2 = new int[] { ClientSubscriptionManager.Instance.dailyCrystal[index2], ClientSubscriptionManager.Instance.dailyBomd[index2], ClientSubscriptionManager.Instance.dailyShield[index2] };

                        TimeSpan t2 = ClientSubscriptionManager.Instance.ReadTimestamp(SubscriptionState.CrystalSubcription.ToString(), DateTime.Now) - DateTime.Now;
                        string time2 = string.Format("{0}:{1}:{2}", t2.Hours, t2.Minutes, t2.Seconds);
                        ShowItem(itemType2, itemCount2, true, false, 2, time2, ClientSubscriptionManager.Instance.daySub[index2] - PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInCrystalSubscription, 0));
                    }
                }
                else
                {
                    PlayerPrefs.SetInt(LocalPlayerPrefs.Crystal_Subcription, 0);
                }
                break;
            case 3:
                // Same flow again, with the legendary plan index and the dailyNormal, dailyEpic
                // and dailyHeart tables.
                int index3 = DecodeData.Get(ConstantData.TypeLegendarySub, 0);
                if (PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInLegendarySubscription, 0) <= ClientSubscriptionManager.Instance.daySub[index3])
                {
                    if (PlayerPrefs.GetInt(LocalPlayerPrefs.Legendary_Subscription) == 1 &&
                          ClientSubscriptionManager.Instance.CheckSubscription(SubscriptionState.LegendarySubscription))
                    {
                        ClientSubscriptionManager.Instance.GetDailyAwardLegendarySubscription();
                        int[] itemType3 = new int[] { 24, 25, 6 };
                        int[] itemCount3 = new int[] { ClientSubscriptionManager.Instance.dailyNormal[index3], ClientSubscriptionManager.Instance.dailyEpic[index3], ClientSubscriptionManager.Instance.dailyHeart[index3] };
                        TimeSpan t3 = ClientSubscriptionManager.Instance.ReadTimestamp(SubscriptionState.LegendarySubscription.ToString(), DateTime.Now) - DateTime.Now;
                        string time3 = string.Format("{0}:{1}:{2}", t3.Hours, t3.Minutes, t3.Seconds);
                        ShowItem(itemType3, itemCount3, true, false, 3, time3, ClientSubscriptionManager.Instance.daySub[index3] - PlayerPrefs.GetInt(LocalPlayerPrefs.TotalDayInLegendarySubscription, 0));
                    }
                }
                else
                {
                    PlayerPrefs.SetInt(LocalPlayerPrefs.Legendary_Subscription, 0);
                }
            
                break;
        }
    }

    /// <summary>
    /// Shared tail of the Show methods: shows the animation panel, waits timeWait, then opens the
    /// result panel unless onlyAnim is true. ClickSkipAnim can stop it midway and performs the same
    /// end steps at once.
    /// </summary>
    IEnumerator WaitShowReward(bool onlyAnim = false)
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_START);
        uiReward.SetActive(true);

        yield return timeWait;

        if(onlyAnim == false)
        {
            uiRewardResult.SetActive(true);
        }

        uiReward.SetActive(false);
    }

    /// <summary>
    /// Animation-only variant started by ShowOnlyAnim; it never opens the result panel.
    /// </summary>
    IEnumerator WaitHideAnim()
    {
        uiReward.SetActive(true);
        yield return timeWait;
        uiReward.SetActive(false);
    }

    /// <summary>
    /// Every Show method hides this button, so this must be called after them. Old listeners are
    /// removed first so repeated calls do not stack several ad requests on one click. The click
    /// hides the result panel, logs under where, and hands doneActive to the ad manager.
    /// </summary>
    public void ShowVideoX2(IEnumerator doneActive, string where, bool isAnalyticShow = true)
    {
        btnVideoX2.gameObject.SetActive(true);
        btnVideoX2.onClick.RemoveAllListeners();
        // With isAnalyticShow false, only the click is logged, not the button's appearance.
        if (isAnalyticShow)
        {
            AnalysticManager.Instance.VideoPopupShow(where);
        }
        btnVideoX2.onClick.AddListener(() =>
        {
            uiRewardResult.SetActive(false);
            AnalysticManager.Instance.VideoPopupClick(where);
            AdmobManager.Instance.ShowVideo(doneActive);
        });
    }

    public void ClickSkipAnim()
    {
        // Blocked during ShowOnlyAnim, which has no result panel to open.
        if (isAllowSkip == false) return;

        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Stops the pending WaitShowReward so it cannot toggle panels after the skip. This also
        // stops WaitShowAchivement if it is running, leaving achivementNoti as it is.
        StopAllCoroutines();
        uiReward.SetActive(false);
        uiRewardResult.SetActive(true);
    }

    /// <summary>
    /// A stored vibrate setting of 0 turns haptics off. Volume 1 plays a selection tap, 2 a medium
    /// impact, and any other value does nothing.
    /// </summary>
    public void Vibrate(int volume = 1)
    {
        if (ItemManager.Instance.GetVibrate() == 0) return;
        switch (volume)
        {
            case 1:
                MMVibrationManager.Haptic(HapticTypes.Selection);

                break;
            case 2:
                MMVibrationManager.Haptic(HapticTypes.MediumImpact);
                break;

        }

    }

    /// <summary>
    /// Plays a sound and shows the achievement notice for 2 seconds via waitNoti.
    /// </summary>
    public void ShowAchivementNoti()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS);
        StartCoroutine(WaitShowAchivement());
    }
    IEnumerator WaitShowAchivement()
    {
        achivementNoti.SetActive(true);

        yield return waitNoti;

        achivementNoti.SetActive(false);
    }
}
