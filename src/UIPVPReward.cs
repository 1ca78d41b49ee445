/*
 * PvP reward popup. On Start it adjusts the layout, asks the server for the player's PvP score,
 * and picks a league from combat power. CallBackUserPVP saves the returned points in DecodeData
 * under GAMESTATE.PVP_POINT. It also draws the progress bar and stage buttons, shows which season
 * rewards are claimed, and sets the countdown target that Update shows every frame. Stage rewards
 * (ClickClaimProgress) are granted on the device, and each is recorded in DecodeData by stage
 * index. Season rewards go through a server claim request (ClickClaimSeason), and the server's
 * claimed count decides which reward is granted. PVPPointCalculator.PointDatas gives the point
 * threshold for each rank.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using System;
using BraroTo.Data;
using BraroTo;
using DG.Tweening;
using ABIPlugins;

public class UIPVPReward : ABIPlugins.SingletonPopup<UIPVPReward>
{
    public RectTransform rectScrollRight;
    public GameObject infoPVP;
    public GameObject loading;
    public GameObject bgRewardSeason;
    public RectTransform groupLeft;
    public RectTransform groupRight;
    public RectTransform rectRank;
    public RectTransform progress;
    public Text txtPVPPoint;  
    public GameObject[] currentLeague;
    public float[] combatList;
    public Text txtTimeReward;
    /// <summary>
    /// Number of season rewards claimed so far, as reported by the server. It is also the index of
    /// the next season claim button.
    /// </summary>
    int currentClaimSeason= 0;
    public GameObject[] btnClaimSeason;
    public GameObject[] btnClaimStage;
    public GameObject[] claimed;
    public GameObject[] claimedSeason;    
    public GameObject infoSkin23;
    public GameObject infoSkin33;
    public GameObject infoSkin73;
    public GameObject infoWingPVP;

    /// <summary>
    /// Rank from PVPPointCalculator.GetLevelPvP. A value of 0 means no rank has been reached yet.
    /// </summary>
    int levelRank = 0;
    /// <summary>
    /// Countdown target. If the server response never sets it, it stays at the default DateTime,
    /// the span is negative, and the label stays empty.
    /// </summary>
    private DateTime timeEnd;
    private TimeSpan timeSpanEnd;
    bool isShowTimeEnd;
    void Start()
    {
        if (ItemManager.isIpad)
        {
            groupLeft.localPosition = new Vector2(-60, 0);
            groupRight.localPosition = new Vector2(150, 0);
        }

        // For example, 1080x2340 gives a ratio of about 2.17, which lowers the scroll bottom by
        // 120. 1080x2160 gives 2.0, which lowers it by 80. Ratios of 1.8 or less are left as they
        // are.
        float ratio = (float)Screen.height / Screen.width;
        if (ratio > 1.8f && ratio < 2.1f)
        {
            rectScrollRight.SetBottom(rectScrollRight.GetBottom() - 80);
        }
        else if (ratio >= 2.1f)
        {
            rectScrollRight.SetBottom(rectScrollRight.GetBottom() - 120);
        }
        loading.SetActive(true);
        MGDebug.Log(DevId.Quarelix, "GAMESTATE.user_id:" + GAMESTATE.user_id);
        // The score arrives in a callback. The loading indicator stays on until CallBackUserPVP or
        // a non-empty error hides it. SetLeague does not wait for the reply.
        RequestMananger.Instance.ReadPvPUserScoreBehaviour.ReadPvP(GAMESTATE.user_id,CallBackUserPVP,CallBackUserPVPError);
        SetLeague();
    }
    private void CallBackUserPVP(ReadPvPUserScoreResponse data)
    {
        loading.SetActive(false);
        PvPUserScore myData = data.mine;
        // A missing score record counts as 0 points.
        int myPvPPoint = myData != null ? myData.pvpPoint : 0;
        // Saved before SetInfoUser because SetInfoUser calls CheckStageClaim, which reads this
        // stored value instead of the response.
        DecodeData.Set(GAMESTATE.PVP_POINT, myPvPPoint);

        SetInfoUser(myData);
        currentClaimSeason = data.claimed;
        // The first data.claimed entries are marked as claimed. claimedSeason needs at least that
        // many elements.
        for (int i = 0; i < currentClaimSeason; i++)
        {
            claimedSeason[i].SetActive(true);
        }
        MGDebug.Log(DevId.Quarelix, "data.claimed:" + data.claimed);
        if (data.enable)
        {
            // While the season is running, the label counts down to tillEndMs and season rewards
            // are shown. Otherwise it counts down to tillNextMs and the season panel is hidden.
            if(data.ontime)
            {
                timeEnd = ItemManager.ConvertTimestampToUTCtime(data.tillEndMs);
                isShowTimeEnd = true;
                bgRewardSeason.SetActive(true);
                levelRank = PVPPointCalculator.GetLevelPvP(myPvPPoint);                
                // The next season button appears only when the player's points reach the threshold
                // one step above the claimed count. For example, with 2 claimed, points are
                // checked against PointDatas[3] and btnClaimSeason[2] is turned on.
                if (levelRank != 0 && currentClaimSeason < 15)
                {
                    MGDebug.Log(DevId.Quarelix, "myPvPPoint:" + myPvPPoint + " " + PVPPointCalculator.PointDatas[currentClaimSeason + 1]);
                    if (levelRank != 0 && myPvPPoint >= PVPPointCalculator.PointDatas[currentClaimSeason + 1])
                    {
                        btnClaimSeason[currentClaimSeason].SetActive(true);
                    }
                }
            }
            else
            {
                timeEnd = ItemManager.ConvertTimestampToUTCtime(data.tillNextMs);
                isShowTimeEnd = false;
                bgRewardSeason.SetActive(false);
            }
        }
    }
    private void CallBackUserPVPError(string callbackErr)
    {
        // An empty error string does nothing, and the loading indicator stays visible. Any other
        // error closes the popup and shows the message once hiding is done.
        if(callbackErr!=String.Empty)
        {
            loading.SetActive(false);
            Hide(()=> { DialogConfirm.Instance.Show(callbackErr, null, null, string.Empty); });
        }
    }

    void Update()
    {
        // Recomputed every frame against the time from TimeFromToGoogle, not the device clock.
        timeSpanEnd = timeEnd - TimeFromToGoogle.Instance.TimeGoogle();
        if (timeSpanEnd.TotalSeconds > 0)
        {
            if(isShowTimeEnd)
            {
                // Shows only the Hours, Minutes and Seconds parts of the span, so whole days are
                // not included in this label.
                txtTimeReward.text = string.Format("Reward Time\n{0:D2}:{1:D2}:{2:D2}", timeSpanEnd.Hours, timeSpanEnd.Minutes, timeSpanEnd.Seconds);
            }
            else
            {
                // D2 pads to two digits. For example, 1 day, 3 h, 4 min and 5 s displays as "End
                // Time\n1 Days\n03:04:05".
                if (timeSpanEnd.Days > 0)
                {
                    txtTimeReward.text = string.Format("End Time\n{0} Days\n{1:D2}:{2:D2}:{3:D2}", timeSpanEnd.Days, timeSpanEnd.Hours, timeSpanEnd.Minutes, timeSpanEnd.Seconds);
                }
                else
                {
                    txtTimeReward.text = string.Format("End Time\n{0:D2}:{1:D2}:{2:D2}", timeSpanEnd.Hours, timeSpanEnd.Minutes, timeSpanEnd.Seconds);
                }
            }           
        }
        else
        {
            txtTimeReward.text = string.Empty;
        }
    }
    void SetInfoUser(PvPUserScore data)
    {
        int pvPPoint;
        if (data == null)
        {
            pvPPoint = 0;
            txtPVPPoint.text = "0";
            levelRank = PVPPointCalculator.GetLevelPvP(0);
        }      
        else
        {
            pvPPoint = data.pvpPoint;
            // "n0" adds group separators under the current culture, for example 12345 becomes
            // "12,345".
            txtPVPPoint.text = data.pvpPoint.ToString("n0");
            levelRank = PVPPointCalculator.GetLevelPvP(pvPPoint);
        }
        MGDebug.Log(DevId.Quarelix, "levelRank:" + levelRank);

        float posNew = 0;
        // Each rank fills 150 units of bar height. value is how far the points have gone from
        // PointDatas[levelRank-1] toward PointDatas[levelRank]. Both branches work out to
        // (levelRank-1)*150 + 150*value. For example, with thresholds 200 and 400, rank 3 and 300
        // points, value is 0.5 and the height is 2*150 + 75 = 375.
        if (levelRank > 0 && levelRank < 15)
        {
            float value = (float)(pvPPoint - PVPPointCalculator.PointDatas[levelRank - 1]) / (PVPPointCalculator.PointDatas[levelRank] - PVPPointCalculator.PointDatas[levelRank - 1]);
            Debug.Log("value:" + value);
            if (value > 1)
            {                
                posNew = levelRank * 150 + 150 * (value - 1);                   
            }
            else
            {
                posNew = (levelRank - 1) * 150 + 150 * value;
            }
        }
        else if (levelRank == 0)
        {
            posNew = 0;
        }
        else
        {
            // Rank 15 or above uses the full bar height.
            posNew = 2246;
        }

        // Updates the stage buttons before the bar is resized. The bar width stays fixed at 51.
        CheckStageClaim();
        MGDebug.Log(DevId.Quarelix, "posNew:" + posNew);
        progress.sizeDelta = new Vector2(51, posNew);
    }

    void CheckStageClaim()
    {
        // Loops over stages 0 to 14 and compares each with PointDatas[i+1], so PointDatas needs at
        // least 16 entries. Stages the stored points have not reached are left as they are.
        for (int i = 0; i < 15 ; i++)
        {
            if (DecodeData.Get(GAMESTATE.PVP_POINT, 0) >= PVPPointCalculator.PointDatas[i+1])
            {
                // 0 means the stage is unclaimed and its button is shown. Any other value hides
                // the button and shows the claimed marker.
                if (DecodeData.Get(GAMESTATE.CLAIM_STAGE_PVP_REWARD + i, 0) == 0)
                {
                    btnClaimStage[i].SetActive(true);
                }
                else
                {
                    btnClaimStage[i].SetActive(false);
                    claimed[i].SetActive(true);
                }
            }           
        }
    }
    void SetLeague()
    {
        // Remote config values replace the inspector list when config is available. Either way,
        // combatList needs at least four ascending bounds.
        if (CrossAdsManager.Instance.Config != null)
        {
            combatList = CrossAdsManager.Instance.Config.combatPowerPvPRanges;
        }
        Debug.Log("ItemManager.combatPower:" + ItemManager.combatPower);
        // Power picks one of five leagues, each band including its lower bound. For example, with
        // bounds {100, 200, 300, 400}, power 250 turns on currentLeague[2]. Negative power matches
        // no league.
        if (ItemManager.combatPower >= 0 && ItemManager.combatPower < combatList[0])
        {
            currentLeague[0].SetActive(true);
        }
        else if (ItemManager.combatPower >= combatList[0] && ItemManager.combatPower < combatList[1])
        {
            currentLeague[1].SetActive(true);
        }
        else if (ItemManager.combatPower >= combatList[1] && ItemManager.combatPower < combatList[2])
        {
            currentLeague[2].SetActive(true);
        }
        else if (ItemManager.combatPower >= combatList[2] && ItemManager.combatPower < combatList[3])
        {
            currentLeague[3].SetActive(true);
        }
        else if (ItemManager.combatPower >= combatList[3])
        {
            currentLeague[4].SetActive(true);
        }
    }

    public void Show()
    {
        Show(null,true,null);
    }

    public void ClickClaimProgress(int index)
    {
            // Each index from 0 to 14 grants one stage reward. The ShowItem calls take paired id
            // and amount arrays.
            switch (index)
            {
                case 0:
                    GoldInapp.Instance.UpdateGold(1000, CollectGold.PVPReward);
                    UIRewardAll.instance.ShowGold(1000);
                    break;
                case 1:
                    GoldInapp.Instance.UpdateGold(2000, CollectGold.PVPReward);
                    UIRewardAll.instance.ShowGold(2000);
                    break;
                case 2:
                    GoldInapp.Instance.UpdateGold(4000, CollectGold.PVPReward);
                    UIRewardAll.instance.ShowGold(4000);
                    break;
                case 3:
                    GoldInapp.Instance.UpdateGold(8000, CollectGold.PVPReward);
                    UIRewardAll.instance.ShowGold(8000);

                break;
                case 4:
                    GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.PVPReward);
                    UIRewardAll.instance.ShowCrystal(1);
                    break;
                case 5:
                    GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.PVPReward);
                    UIRewardAll.instance.ShowCrystal(1);
                    break;
                case 6:
                    DecodeData.Set(GAMESTATE.SKIN + 23, 1);
                    int[] skin23 = { 48 };
                    int[] one = { 0 };
                    UIRewardAll.instance.ShowItem(skin23, one);
                    break;
                case 7:
                    GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.PVPReward);
                    UIRewardAll.instance.ShowCrystal(1);
                    break;
                case 8:
                    ItemManager.Instance.AddNormalChest(1, CollectChest.PVPReward);
                    int[] normalchest = { 24 };
                    int[] one2 = { 1 };
                    UIRewardAll.instance.ShowItem(normalchest, one2);
                    break;
                case 9:
                    ItemManager.Instance.SetSuperWing(6, 1);
                    ItemManager.Instance.SetSuperWingUsing(6);
                    int[] superWing = { 51 };
                    int[] one3 = { 0 };
                    UIRewardAll.instance.ShowItem(superWing, one3);
                    break;
                case 10:
                    ItemManager.Instance.AddNormalChest(2, CollectChest.PVPReward);
                    int[] normalchest1 = { 24 };
                    int[] two = { 2 };
                    UIRewardAll.instance.ShowItem(normalchest1, two);
                    break;
                case 11:
                    ItemManager.Instance.AddEpicChest(1, CollectChest.PVPReward);
                    int[] epicchest = { 25 };
                    int[] one4 = { 1 };
                    UIRewardAll.instance.ShowItem(epicchest, one4);
                    break;
                case 12:
                    ItemManager.Instance.AddEpicChest(2, CollectChest.PVPReward);
                    int[] epicchest1 = { 25 };
                    int[] two1 = { 2 };
                    UIRewardAll.instance.ShowItem(epicchest1, two1);
                    break;
                case 13:
                    ItemManager.Instance.AddEpicChest(3, CollectChest.PVPReward);
                    int[] epicchest2 = { 25 };
                    int[] two2 = { 3 };
                    UIRewardAll.instance.ShowItem(epicchest2, two2);
                    break;
                case 14:
                    DecodeData.Set(GAMESTATE.SKIN + 73, 1);
                    int[] skin73 = { 50 };
                    int[] one73 = { 0 };
                    UIRewardAll.instance.ShowItem(skin73, one73);
                    break;
            }
            // The stage flag is written after the switch, even for an index with no case.
            // CheckStageClaim then hides that stage's button and shows its claimed marker.
            DecodeData.Set(GAMESTATE.CLAIM_STAGE_PVP_REWARD + index, 1);
            CheckStageClaim();
    }
    public void ClickClaimSeason()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        loading.SetActive(true);
        // The server decides the claim. The result comes back through CallBackClaimSeason or
        // CallBackClaimError.
        RequestMananger.Instance.ClaimPvPRewardBehaviour.ClaimPvPReward(GAMESTATE.user_id,CallBackClaimSeason, CallBackClaimError);
    }
    private void CallBackClaimSeason(ClaimPvPRewardResponse data)
    {
        loading.SetActive(false);
        if (data.accept)
        {
            // Uses the old currentClaimSeason, so the button just used is hidden and marked before
            // the index moves forward.
            btnClaimSeason[currentClaimSeason].SetActive(false);
            claimedSeason[currentClaimSeason].SetActive(true);
            // For example, going from 2 claimed to 3 claimed marks slot 2, then checks
            // PointDatas[4] to decide whether to show btnClaimSeason[3]. Once 15 are claimed, no
            // further button is shown.
            if (data.claimed < 15)
            {
                currentClaimSeason = data.claimed;
                MGDebug.Log(DevId.Quarelix, "Point:" + DecodeData.Get(GAMESTATE.PVP_POINT, 0) + " " + PVPPointCalculator.PointDatas[currentClaimSeason + 1]);
                if (DecodeData.Get(GAMESTATE.PVP_POINT, 0) >= PVPPointCalculator.PointDatas[currentClaimSeason + 1])
                {
                    btnClaimSeason[currentClaimSeason].SetActive(true);                    
                }
            }            

            int level = data.claimed;
            // The reward depends on the server's new claimed count, from 1 to 15, which is the
            // tier just claimed.
            switch (level)
            {
                case 1:
                    ItemManager.numPower++;
                    ItemManager.Instance.UpdateNumPower(false);
                    int[] power = { 3 };
                    int[] one = { 1 };
                    UIRewardAll.instance.ShowItem(power, one);
                    break;
                case 2:
                    GoldInapp.Instance.UpdateGold(1000, CollectGold.PVPReward);
                    UIRewardAll.instance.ShowGold(1000);
                    break;
                case 3:
                    GoldInapp.Instance.UpdateGold(1000, CollectGold.PVPReward);
                    UIRewardAll.instance.ShowGold(1000);
                    break;
                case 4:
                    GoldInapp.Instance.UpdateGold(1000, CollectGold.PVPReward);
                    UIRewardAll.instance.ShowGold(1000);
                    break;
                case 5:
                    ItemManager.numSuper++;
                    ItemManager.Instance.UpdateNumSuper(false);
                    int[] super = { 4 };
                    int[] oneS = { 1 };
                    UIRewardAll.instance.ShowItem(super, oneS);
                    break;
                case 6:
                    ItemManager.numShield++;
                    ItemManager.Instance.UpdateNumShield(false);
                    int[] shield = { 5 };
                    int[] oneSh = { 1 };
                    UIRewardAll.instance.ShowItem(shield, oneSh);
                    break;
                case 7:
                    ItemManager.numBoom++;
                    ItemManager.Instance.UpdateNumBoom(false);
                    int[] boom = { 33 };
                    int[] oneBo = { 1 };
                    UIRewardAll.instance.ShowItem(boom, oneBo);
                    break;
                case 8:
                    // The card level is only raised to this minimum, never lowered. The popup
                    // still shows the card even if the level was already higher.
                    if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) < 1)
                    {
                        DecodeData.Set(GAMESTATE.CARD_SLOW_ENEMY, 1);
                    }
                    int[] card = { 52 };
                    int[] oneC = { 0 };
                    UIRewardAll.instance.ShowItem(card, oneC);
                    break;
                case 9:
                    ItemManager.numLife++;
                    ItemManager.Instance.UpdateNumLife(false);
                    int[] live = { 6 };
                    int[] oneL = { 1 };
                    UIRewardAll.instance.ShowItem(live, oneL);
                    break;
                case 10:
                    GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.PVPReward);
                    UIRewardAll.instance.ShowCrystal(1);
                    break;
                case 11:
                    if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) < 2)
                    {
                        DecodeData.Set(GAMESTATE.CARD_DRONE_TIME, 2);
                    }
                    int[] card2 = { 53 };
                    int[] oneD = { 0 };
                    UIRewardAll.instance.ShowItem(card2, oneD);
                    break;
                case 12:
                    ItemManager.Instance.SetTicketMiniship(1);
                    int[] miniship = { 34 };
                    int[] oneM = { 1 };
                    UIRewardAll.instance.ShowItem(miniship, oneM);
                    break;
                case 13:
                    ItemManager.Instance.AddPiece(1);
                    int[] spl = { 23 };
                    int[] oneSp = { 1 };
                    UIRewardAll.instance.ShowItem(spl, oneSp);
                    break;
                case 14:
                    if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) < 3)
                    {
                        DecodeData.Set(GAMESTATE.CARD_SHEILD_TIME, 3);
                    }
                    int[] card3 = { 54 };
                    int[] oneB = { 0 };
                    UIRewardAll.instance.ShowItem(card3, oneB);
                    break;
                case 15:
                    DecodeData.Set(GAMESTATE.SKIN + 33, 1);
                    int[] skin33 = {49};
                    int[] one33 = { 0 };
                    UIRewardAll.instance.ShowItem(skin33, one33);
                    break;
            }
        }
        else
        {
            // A refused claim shows a localized message. The button stays as it was.
            DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.res_stt02), null, null, string.Empty);
        }
    }
    private void CallBackClaimError(string error)
    {
        // Works the same way as CallBackUserPVPError: empty strings are ignored, and any other
        // error closes the popup before showing the message.
        if (error != string.Empty)
        {
            loading.SetActive(false);
            Hide(()=> { DialogConfirm.Instance.Show(error, null, null, string.Empty); });
        }
    }
    public void ClickShowInfo(int index)
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Indexes 1 to 4 toggle one info panel each, and other values do nothing.
        // activeInHierarchy is false under an inactive parent, so in that case a tap turns the
        // panel on.
        switch (index)
        {
            case 1:
                if (!infoSkin23.activeInHierarchy)
                {
                    infoSkin23.SetActive(true);
                }
                else
                {
                    infoSkin23.SetActive(false);
                }
                break;
            case 2:
                if (!infoSkin33.activeInHierarchy)
                {
                    infoSkin33.SetActive(true);
                }
                else
                {
                    infoSkin33.SetActive(false);
                }
                break;
            case 3:
                if (!infoSkin73.activeInHierarchy)
                {
                    infoSkin73.SetActive(true);
                }
                else
                {
                    infoSkin73.SetActive(false);
                }
                break;
            case 4:
                if (!infoWingPVP.activeInHierarchy)
                {
                    infoWingPVP.SetActive(true);
                }
                else
                {
                    infoWingPVP.SetActive(false);
                }
                break;
        }
    }
    //button
    public void ClickHelp()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Each tap toggles the help panel.
        if (!infoPVP.activeInHierarchy)
        {
            infoPVP.SetActive(true);
        }
        else
        {
            infoPVP.SetActive(false);
        }
    }
}
