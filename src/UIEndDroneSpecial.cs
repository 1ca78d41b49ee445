/*
 * Builds the end screen for a special drone mission and pays its reward. Start reads the static
 * level and mode from ItemManager and fills the title, mission text and drone image. A win pays
 * either a table reward, when the stored pass value matches the mode, or a smaller formula gold
 * amount otherwise; a loss shows zeros. After a table reward, Start stores mode+1 as the level's
 * pass value, which the next table reward must match. Home and Next reload ship skin indices
 * before leaving. Disabling the object undoes the dark background and hides floating ads.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using ABIPlugins;

public class UIEndDroneSpecial : MonoBehaviour
{

    public Text txtTitle;
    public Text txtMission;
    public Button btnHome;
    public Button btnNext;
    public Button btnReplay;
    public Text txtTime;
    public Text txtAward;
    public Text txtAwardTicket;
    public Image imgCoin;
    public GameObject awardTicket;
    public Sprite sprGold;
    public Sprite sprCrystal;
    public Sprite sprNormal;
    public Sprite sprEpic;
    public GameObject lightDead;
    public GameObject lightStar;
    public TimeController timeController;
    public GameObject[] objDrone;
    private int valueCoinReward = 0;
    private int valueTicketReward = 0;
    /// <summary>
    /// Three entries per drone level, indexed (level-1)*3 + mode. The first two are gold for modes
    /// 0 and 1; the third is a small count of crystals or chests for mode 2. Eight rows cover
    /// levels 1 to 8.
    /// </summary>
    private int[] coinValue = new int[]{2000, 4000, 1, 
                                        3000, 6000, 2, 
                                        4000, 8000, 1,
                                        5000, 10000, 3,
                                        6000, 12000, 4,
                                        7000, 14000, 2,
                                        8000, 16000, 1,
                                        9000, 18000, 2};

    /// <summary>
    /// Base tickets per level at index level-1, with the mode added on top: level 5 at mode 2 gives
    /// 2 + 2 = 4.
    /// </summary>
    private int[] ticketValue = new int[]{1, 1, 1, 1, 2, 2, 2, 2};


    /// <summary>
    /// Base of the formula gold paid when the pass value does not match.
    /// </summary>
    private int defaultCoin = 500;

    // Use this for initialization
    void Start()
    {
        // Stops the traps, wires the three buttons and shows the dark background that DeactiveAll
        // later hides.
        GameManager.Instance.trapManager.StopAll();
        btnHome.onClick.AddListener(ClickHome);
        btnNext.onClick.AddListener(ClickNext);
        btnReplay.onClick.AddListener(ClickReplay);
        UIGameplay.instance.bgDark.SetActive(true);

        string modeStr = string.Empty;
        // Any mode other than 0, 1 or 2 leaves modeStr empty, so the mission line ends with " - ".
        switch (ItemManager.droneSpecialMode)
        {
            case 0:
                modeStr = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_medium);
                break;
            case 1:
                modeStr = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_hard);
                break;
            case 2:
                modeStr = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_crazy_mode);
                break;
            default:
                break;
        }

        txtMission.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_mission, "D"+ItemManager.levelDroneSpecial.ToString(), null) + " - " + modeStr;
        txtTime.text = timeController.timebonus.ToString();
        // Levels are 1-based here, so objDrone needs an entry for every level that can reach this
        // screen.
        objDrone[ItemManager.levelDroneSpecial-1].SetActive(true);
        if (GameManager.Instance.isWinSpecialMode == true)
        {
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_VICTORY2);
            txtTitle.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_victory);
            // The tables pay only when this level's stored pass value equals the current mode; at
            // pass value 1, only a mode-1 win qualifies.
            if(Singleton<ItemManager>.Instance.GetPassDroneSpecial(ItemManager.levelDroneSpecial) == ItemManager.droneSpecialMode)
            {
                // Level 2 at mode 1 gives index 4, so 6000 gold; level 4 at mode 2 gives index 11,
                // so a count of 3.
                valueCoinReward = coinValue[(ItemManager.levelDroneSpecial-1)*3 + ItemManager.droneSpecialMode]; 
                valueTicketReward = ticketValue[ItemManager.levelDroneSpecial-1] + ItemManager.droneSpecialMode;
                txtAwardTicket.text = "x" + valueTicketReward.ToString();
                Singleton<AnalysticManager>.Instance.WinDroneMission(ItemManager.levelDroneSpecial, ItemManager.droneSpecialMode);
                // Modes 0 and 1 pay the table value as gold, alongside the tickets.
                if(ItemManager.droneSpecialMode < 2)
                {
                    int[] resDataKey = new int[] { 1, 34 };
                    int[] resDataAmount = new int[] { valueCoinReward, valueTicketReward };
                    UIRewardAll.instance.ShowItem(resDataKey, resDataAmount);
                    imgCoin.sprite = sprGold;
                    Singleton<GoldInapp>.Instance.UpdateGold(valueCoinReward, CollectGold.DroneMission);
                    Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                } else
                {
                    // Mode 2 pays the third column as a different item per level. Levels 1, 2, 4
                    // and 5 give crystals, 3 and 6 normal chests, and 7 and 8 epic chests; every
                    // case also grants the tickets.
                    switch (ItemManager.levelDroneSpecial)
                    {
                        case 1:
                            int[] resDataKeyCrystal = new int[] { 2, 34 };
                            int[] resDataAmountCrystal = new int[] { valueCoinReward, valueTicketReward };
                            UIRewardAll.instance.ShowItem(resDataKeyCrystal, resDataAmountCrystal);
                            imgCoin.sprite = sprCrystal;
                            Singleton<GoldInapp>.Instance.UpdateCrystal(valueCoinReward, CollectCrystal.DroneMission);
                            Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                            break;
                        case 2:
                            int[] resDataKeyCrystal1 = new int[] { 2, 34 };
                            int[] resDataAmountCrystal1 = new int[] { valueCoinReward, valueTicketReward };
                            UIRewardAll.instance.ShowItem(resDataKeyCrystal1, resDataAmountCrystal1);
                            imgCoin.sprite = sprCrystal;
                            Singleton<GoldInapp>.Instance.UpdateCrystal(valueCoinReward, CollectCrystal.DroneMission);
                            Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                            break;
                        case 3:
                            int[] resDataKeyNormal = new int[] { 24, 34 };
                            int[] resDataAmountNormal = new int[] { valueCoinReward, valueTicketReward };
                            UIRewardAll.instance.ShowItem(resDataKeyNormal, resDataAmountNormal);
                            imgCoin.sprite = sprNormal;
                            Singleton<ItemManager>.Instance.AddNormalChest(valueCoinReward);
                            Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                            break;
                        case 4:
                            int[] resDataKeyCrystal2 = new int[] { 2, 34 };
                            int[] resDataAmountCrystal2 = new int[] { valueCoinReward, valueTicketReward };
                            UIRewardAll.instance.ShowItem(resDataKeyCrystal2, resDataAmountCrystal2);
                            imgCoin.sprite = sprCrystal;
                            Singleton<GoldInapp>.Instance.UpdateCrystal(valueCoinReward, CollectCrystal.DroneMission);
                            Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                            break;
                        case 5:
                            int[] resDataKeyCrystal3 = new int[] { 2, 34 };
                            int[] resDataAmountCrystal3 = new int[] { valueCoinReward, valueTicketReward };
                            UIRewardAll.instance.ShowItem(resDataKeyCrystal3, resDataAmountCrystal3);
                            imgCoin.sprite = sprCrystal;
                            Singleton<GoldInapp>.Instance.UpdateCrystal(valueCoinReward, CollectCrystal.DroneMission);
                            Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                            break;
                        case 6:
                            int[] resDataKeyNormal1 = new int[] { 24, 34 };
                            int[] resDataAmountNormal1 = new int[] { valueCoinReward, valueTicketReward };
                            UIRewardAll.instance.ShowItem(resDataKeyNormal1, resDataAmountNormal1);
                            imgCoin.sprite = sprNormal;
                            Singleton<ItemManager>.Instance.AddNormalChest(valueCoinReward);
                            Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                            break;
                        case 7:
                            int[] resDataKeyRare = new int[] { 25, 34 };
                            int[] resDataAmountRare = new int[] { valueCoinReward, valueTicketReward };
                            UIRewardAll.instance.ShowItem(resDataKeyRare, resDataAmountRare);
                            imgCoin.sprite = sprEpic;
                            Singleton<ItemManager>.Instance.AddEpicChest(valueCoinReward);
                            Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                            break;
                        case 8:
                            int[] resDataKeyRare1 = new int[] { 25, 34 };
                            int[] resDataAmountRare1 = new int[] { valueCoinReward, valueTicketReward };
                            UIRewardAll.instance.ShowItem(resDataKeyRare1, resDataAmountRare1);
                            imgCoin.sprite = sprEpic;
                            Singleton<ItemManager>.Instance.AddEpicChest(valueCoinReward);
                            Singleton<ItemManager>.Instance.SetTicketMiniship(valueTicketReward);
                            break;
                    }
                }
                // Stores the next mode as this level's pass value, so the next table reward needs
                // a win at mode+1.
                Singleton<ItemManager>.Instance.SetPassDroneSpecial(ItemManager.levelDroneSpecial,ItemManager.droneSpecialMode+1);
            }else
            {
                // Pays 500 + 100 per level + 500 per mode: level 3 at mode 1 gives 500 + 300 + 500
                // = 1300. This path grants no tickets and leaves the ticket text unchanged.
                valueCoinReward = defaultCoin + 100 * ItemManager.levelDroneSpecial + 500*ItemManager.droneSpecialMode;
                ShowRewardGold();
            }

            // Gold amounts are always above 5 and show as a plain number. Mode-2 counts, 1 to 4,
            // show with an "x" prefix, such as "x3".
            if (valueCoinReward > 5)
            {
                txtAward.text = valueCoinReward.ToString("n0");

            }else
            {
                txtAward.text = "x" + valueCoinReward.ToString("n0");
            }
            
        }
        else
        {
            // A loss pays nothing, calls no pass-value setter and shows zero for both awards.
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT);
            lightDead.SetActive(true);
            txtTitle.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_defeated);
            txtAward.text = "0";
            txtAwardTicket.text = "0";
            Singleton<AnalysticManager>.Instance.LoseDroneMission(ItemManager.levelDroneSpecial, ItemManager.droneSpecialMode);
        }
    }

    void OnDisable()
    {
        // Undoes Start's dark background whenever the screen is disabled or destroyed.
        DeactiveAll();
    }

    private void DeactiveAll()
    {
        UIGameplay.instance.bgDark.SetActive(false);
        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
    }

    void ClickHome()
    {
		SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_CLICK);
        // Reloads the skin indices before going home; Next does the same, while Replay skips it.
        UpdateSkin();
        UIGameplay.instance.ClickHome();
    }

    void ClickNext()
    {
		SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_CLICK);
        UpdateSkin();
        UIGameplay.instance.ClickNextLevel();
    }

    void ClickReplay()
    {
		SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_CLICK);
        UIGameplay.instance.ClickReplayLose();
    }

    private void UpdateSkin()
    {
        // Keys run "SkinActive1" to "SkinActive10"; a missing key yields skin index 0.
        ItemManager.indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive" + 1, 0);
        ItemManager.indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive" + 2, 0);
        ItemManager.indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive" + 3, 0);
        ItemManager.indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive" + 4, 0);
        ItemManager.indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive" + 5, 0);
        ItemManager.indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive" + 6, 0);
        ItemManager.indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive" + 7, 0);
        ItemManager.indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive" + 8, 0);
        ItemManager.indexSkinSpaceship9 = PlayerPrefs.GetInt("SkinActive" + 9, 0);
        ItemManager.indexSkinSpaceship10 = PlayerPrefs.GetInt("SkinActive" + 10, 0);
    }


    void ShowRewardGold()
    {
        // Only the formula-gold path uses this, so its gold is logged with the SpecialMode source
        // rather than DroneMission.
        UIRewardAll.instance.ShowGold(valueCoinReward);
        imgCoin.sprite = sprGold;
        Singleton<GoldInapp>.Instance.UpdateGold(valueCoinReward, CollectGold.SpecialMode);
    }
}
