/*
 * Shows the result screen after a special-mode level. Start fills the mission label, time bonus
 * and ship images, then either grants a reward on a win or, on a loss, shows a zero award with the
 * icon that reward would have had. The static ItemManager.levelSpecial indexes every reward table
 * and ship list, and ItemManager.isSpecialSkin chooses between the skin and the plain tables and
 * switches. First wins take their amount from rewardList or rewardListSkin and pass it to a
 * ShowReward helper, which displays it and credits gold, crystals or chests; repeat wins pay gold
 * from the second tables. The buttons hand navigation to UIGameplay, and OnDisable hides the
 * shared dark backdrop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class UIEndSpecialMode : MonoBehaviour
{
    public Text txtTitle;
    public Text txtMission;

    public Button btnHome;
    public Button btnNext;
    public Button btnReplay;

    public Text txtTime;
    public Text txtAward;

    public Image imgAward;
    public Sprite sprGold;
    public Sprite sprCrystal;
    public Sprite sprNormal;
    public Sprite sprEpic;

    public GameObject lightDead;
    public GameObject lightStar;

    public TimeController timeController;

    public Image imgShip;
    public Image imgDarkShip;

    /// <summary>
    /// sprShip is indexed by levelSpecial - 1 for plain levels. sprShipSkinN is used only for skin
    /// level N and is indexed by ItemManager.indexSkinSpaceshipN - 1, so each list needs an entry
    /// for every skin index that ship can hold.
    /// </summary>
    public List<Sprite> sprShip, sprShipSkin1, sprShipSkin2, sprShipSkin3, sprShipSkin4, sprShipSkin5, sprShipSkin6, sprShipSkin7, sprShipSkin8, sprShipSkin9, sprShipSkin10;

    /// <summary>
    /// Amount read by the ShowReward helpers and printed in txtAward; Start assigns it before
    /// calling any helper, because the helpers read it rather than take a parameter.
    /// </summary>
    private int valueReward;

    /// <summary>
    /// First-win amounts for plain levels, indexed by levelSpecial - 1; the plain switch in Start
    /// decides what each amount buys. For example, level 1 pays 2000 gold, while level 4 pays 1
    /// normal chest.
    /// </summary>
    private int[] rewardList = new int[] { 2000, 3000, 4000, 1, 1, 2, 2, 1, 3, 2 };
    /// <summary>
    /// Repeat-win gold for plain levels; for example, a second win on level 3 pays rewardList2[2] =
    /// 270 gold.
    /// </summary>
    private int[] rewardList2 = new int[] { 150, 210, 270, 330, 390, 450, 510, 540, 570, 600 };

    /// <summary>
    /// First-win amounts for skin levels, read together with the skin switch in Start; for example,
    /// level 1 pays 3000 gold and level 3 pays 1 normal chest.
    /// </summary>
    private int[] rewardListSkin = new int[] { 3000, 4000, 1, 1, 2, 2, 1, 3, 2, 3 };
    /// <summary>
    /// Repeat-win gold for skin levels; for example, a second win on level 10 pays
    /// rewardListSkin2[9] = 900.
    /// </summary>
    private int[] rewardListSkin2 = new int[] { 220, 310, 400, 490, 580, 670, 760, 810, 850, 900 };

    void Start()
    {
        btnHome.onClick.AddListener(ClickHome);
        btnNext.onClick.AddListener(ClickNext);
        btnReplay.onClick.AddListener(ClickReplay);

        // The backdrop enabled here is switched off again by DeactiveAll when this component is
        // disabled.
        UIGameplay.instance.bgDark.SetActive(true);

        if (ItemManager.isSpecialSkin == true)
        {
            // Skin levels pass "SS" plus the level number as the argument to the localized mission
            // text, and plain levels pass "S" plus the number; only skin levels also stop
            // SpawnEnemyBomb.
            txtMission.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_mission, "SS" + ItemManager.levelSpecial.ToString());
            SpawnEnemyBomb.instance.StopAction();
        }
        else
        {
            txtMission.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_mission, "S" + ItemManager.levelSpecial.ToString());
        }


        txtTime.text = timeController.timebonus.ToString();

        // The ship images are set before the win/loss branch, so both outcomes show the ship.
        CheckSpriteShip();

        if (GameManager.Instance.isWinSpecialMode == true)
        {
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_VICTORY2);
            lightStar.SetActive(true);
            txtTitle.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.popup_victory); //"VICTORY";

            if (ItemManager.isSpecialSkin == true)
            {
                // A pass value of 0 makes the win count as a first win, which uses the first-win
                // table and the per-level reward type. SetPassSkinSpecial is called afterwards, so
                // any later win on this level takes the repeat branch and pays gold.
                if (Singleton<ItemManager>.Instance.GetPassSkinSpecial(ItemManager.levelSpecial) == 0)
                {
                    valueReward = rewardListSkin[ItemManager.levelSpecial - 1];
                    Singleton<AnalysticManager>.Instance.WinSpecial(1, ItemManager.levelSpecial);
                    // Picks the reward type for each skin level. The amount from rewardListSkin is
                    // interpreted by the chosen helper, so changing a case here also means
                    // changing that table and the matching case in the loss switch below.
                    switch (ItemManager.levelSpecial)
                    {
                        case 1: ShowRewardGold(); break;
                        case 2: ShowRewardGold(); break;
                        case 3: ShowRewardNormal(); break;
                        case 4: ShowRewardCrystal(); break;
                        case 5: ShowRewardNormal(); break;
                        case 6: ShowRewardCrystal(); break;
                        case 7: ShowRewardEpic(); break;
                        case 8: ShowRewardCrystal(); break;
                        case 9: ShowRewardEpic(); break;
                        case 10: ShowRewardEpic(); break;
                    }
                    Singleton<ItemManager>.Instance.SetPassSkinSpecial(ItemManager.levelSpecial);
                }
                else
                {
                    valueReward = rewardListSkin2[ItemManager.levelSpecial - 1];
                    // Repeat wins pay gold on every level, whatever the first-win type was.
                    ShowRewardGold();
                }
                // Amounts of 5 or less are shown as a count with an "x" prefix, so 2 chests
                // becomes "x2". Larger amounts use the culture's group separator, so 3000 becomes
                // "3,000" under an English culture.
                if (valueReward <= 5)
                    txtAward.text = "x" + valueReward.ToString("n0");
                else
                    txtAward.text = valueReward.ToString("n0");
            }
            else
            {
                // Same first-win test as the skin branch, but it reads and writes the plain-level
                // pass record through GetPassLevelSpecial and SetPassLevelSpecial.
                if (Singleton<ItemManager>.Instance.GetPassLevelSpecial(ItemManager.levelSpecial) == 0)
                {
                    valueReward = rewardList[ItemManager.levelSpecial - 1];
                    Singleton<AnalysticManager>.Instance.WinSpecial(0, ItemManager.levelSpecial);
                    // The plain mapping differs from the skin one: plain level 3 pays gold, while
                    // skin level 3 pays a normal chest.
                    switch (ItemManager.levelSpecial)
                    {
                        case 1: ShowRewardGold(); break;
                        case 2: ShowRewardGold(); break;
                        case 3: ShowRewardGold(); break;
                        case 4: ShowRewardNormal(); break;
                        case 5: ShowRewardCrystal(); break;
                        case 6: ShowRewardNormal(); break;
                        case 7: ShowRewardCrystal(); break;
                        case 8: ShowRewardEpic(); break;
                        case 9: ShowRewardCrystal(); break;
                        case 10: ShowRewardEpic(); break;
                    }
                    Singleton<ItemManager>.Instance.SetPassLevelSpecial(ItemManager.levelSpecial);
                }
                else
                {
                    valueReward = rewardList2[ItemManager.levelSpecial - 1];
                    ShowRewardGold();
                }
                if (valueReward <= 5)
                    txtAward.text = "x" + valueReward.ToString("n0");
                else
                    txtAward.text = valueReward.ToString("n0");
            }
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT);
            lightDead.SetActive(true);
            txtTitle.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_defeated); //"DEFEATED";
            // A loss credits nothing. The award icon still shows the type a first win would pay,
            // using the same per-level mapping as the win switches.
            txtAward.text = "0";

            if (ItemManager.isSpecialSkin == true)
            {
                // The first argument is 1 for skin levels and 0 for plain ones, matching the
                // WinSpecial calls above.
                Singleton<AnalysticManager>.Instance.LoseSpecial(1, ItemManager.levelSpecial);
                switch (ItemManager.levelSpecial)
                {
                    case 1: imgAward.sprite = sprGold; break;
                    case 2: imgAward.sprite = sprGold; break;
                    case 3: imgAward.sprite = sprNormal; break;
                    case 4: imgAward.sprite = sprCrystal; break;
                    case 5: imgAward.sprite = sprNormal; break;
                    case 6: imgAward.sprite = sprCrystal; break;
                    case 7: imgAward.sprite = sprEpic; break;
                    case 8: imgAward.sprite = sprCrystal; break;
                    case 9: imgAward.sprite = sprEpic; break;
                    case 10: imgAward.sprite = sprEpic; break;
                }
            }
            else
            {
                Singleton<AnalysticManager>.Instance.LoseSpecial(0, ItemManager.levelSpecial);
                switch (ItemManager.levelSpecial)
                {
                    case 1: imgAward.sprite = sprGold; break;
                    case 2: imgAward.sprite = sprGold; break;
                    case 3: imgAward.sprite = sprGold; break;
                    case 4: imgAward.sprite = sprNormal; break;
                    case 5: imgAward.sprite = sprCrystal; break;
                    case 6: imgAward.sprite = sprNormal; break;
                    case 7: imgAward.sprite = sprCrystal; break;
                    case 8: imgAward.sprite = sprEpic; break;
                    case 9: imgAward.sprite = sprCrystal; break;
                    case 10: imgAward.sprite = sprEpic; break;
                }
            }
        }
    }

    /// <summary>
    /// Gives both ship images the same sprite. On skin levels the sprite is skin N's list entry at
    /// its stored index minus one, so those indexes count from 1; on plain levels it is sprShip at
    /// levelSpecial - 1.
    /// </summary>
    void CheckSpriteShip()
    {
        if (ItemManager.isSpecialSkin == true)
        {
            switch (ItemManager.levelSpecial)
            {
                case 1:
                    imgShip.sprite = sprShipSkin1[ItemManager.indexSkinSpaceship1 - 1];
                    imgDarkShip.sprite = sprShipSkin1[ItemManager.indexSkinSpaceship1 - 1];
                    break;
                case 2:
                    imgShip.sprite = sprShipSkin2[ItemManager.indexSkinSpaceship2 - 1];
                    imgDarkShip.sprite = sprShipSkin2[ItemManager.indexSkinSpaceship2 - 1];
                    break;
                case 3:
                    imgShip.sprite = sprShipSkin3[ItemManager.indexSkinSpaceship3 - 1];
                    imgDarkShip.sprite = sprShipSkin3[ItemManager.indexSkinSpaceship3 - 1];
                    break;
                case 4:
                    imgShip.sprite = sprShipSkin4[ItemManager.indexSkinSpaceship4 - 1];
                    imgDarkShip.sprite = sprShipSkin4[ItemManager.indexSkinSpaceship4 - 1];
                    break;
                case 5:
                    imgShip.sprite = sprShipSkin5[ItemManager.indexSkinSpaceship5 - 1];
                    imgDarkShip.sprite = sprShipSkin5[ItemManager.indexSkinSpaceship5 - 1];
                    break;
                case 6:
                    imgShip.sprite = sprShipSkin6[ItemManager.indexSkinSpaceship6 - 1];
                    imgDarkShip.sprite = sprShipSkin6[ItemManager.indexSkinSpaceship6 - 1];
                    break;
                case 7:
                    imgShip.sprite = sprShipSkin7[ItemManager.indexSkinSpaceship7 - 1];
                    imgDarkShip.sprite = sprShipSkin7[ItemManager.indexSkinSpaceship7 - 1];
                    break;
                case 8:
                    imgShip.sprite = sprShipSkin8[ItemManager.indexSkinSpaceship8 - 1];
                    imgDarkShip.sprite = sprShipSkin8[ItemManager.indexSkinSpaceship8 - 1];
                    break;
                case 9:
                    imgShip.sprite = sprShipSkin9[ItemManager.indexSkinSpaceship9 - 1];
                    imgDarkShip.sprite = sprShipSkin9[ItemManager.indexSkinSpaceship9 - 1];
                    break;
                case 10:
                    imgShip.sprite = sprShipSkin10[ItemManager.indexSkinSpaceship10 - 1];
                    imgDarkShip.sprite = sprShipSkin10[ItemManager.indexSkinSpaceship10 - 1];
                    break;
            }
        }
        else
        {
            imgShip.sprite = sprShip[ItemManager.levelSpecial - 1];
            imgDarkShip.sprite = sprShip[ItemManager.levelSpecial - 1];
        }
    }

    /// <summary>
    /// Runs however the screen gets hidden, so the backdrop and float ads are cleared even if no
    /// button was pressed.
    /// </summary>
    private void OnDisable()
    {
        DeactiveAll();
    }

    #region ACTION
    void DeactiveAll()
    {
        UIGameplay.instance.bgDark.SetActive(false);
        ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.HideFloatAds();
    }

    /// <summary>
    /// ClickHome and ClickNext reload the skin indexes from PlayerPrefs before leaving. ClickReplay
    /// does not, so a replay keeps the static indexes as they are.
    /// </summary>
    private void ClickHome()
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_CLICK);
        UpdateSkin();
        UIGameplay.instance.ClickHome();
    }

    private void ClickNext()
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_CLICK);
        UpdateSkin();
        UIGameplay.instance.ClickNextLevel();
    }

    private void ClickReplay()
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_CLICK);
        UIGameplay.instance.ClickReplayLose();
    }
    #endregion

    /// <summary>
    /// Copies the saved "SkinActive1" to "SkinActive10" values into ItemManager's static skin
    /// indexes; a key that was never saved reads back as 0 from PlayerPrefs.GetInt.
    /// </summary>
    private void UpdateSkin()
    {
        ItemManager.indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive" + 1);
        ItemManager.indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive" + 2);
        ItemManager.indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive" + 3);
        ItemManager.indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive" + 4);
        ItemManager.indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive" + 5);
        ItemManager.indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive" + 6);
        ItemManager.indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive" + 7);
        ItemManager.indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive" + 8);
        ItemManager.indexSkinSpaceship9 = PlayerPrefs.GetInt("SkinActive" + 9);
        ItemManager.indexSkinSpaceship10 = PlayerPrefs.GetInt("SkinActive" + 10);
    }

    /// <summary>
    /// Each ShowReward helper uses valueReward three ways: it shows it in the UIRewardAll popup,
    /// sets the award icon, and credits it through GoldInapp or ItemManager, tagged with the
    /// SpecialMode source.
    /// </summary>
    private void ShowRewardGold()
    {
        UIRewardAll.instance.ShowGold(valueReward);
        imgAward.sprite = sprGold;
        Singleton<GoldInapp>.Instance.UpdateGold(valueReward, CollectGold.SpecialMode);
    }

    private void ShowRewardCrystal()
    {
        UIRewardAll.instance.ShowCrystal(valueReward);
        imgAward.sprite = sprCrystal;
        Singleton<GoldInapp>.Instance.UpdateCrystal(valueReward, CollectCrystal.SpecialMode);
    }

    private void ShowRewardNormal()
    {
        // Chest rewards go to ShowItem as parallel arrays, here with one item type and its count.
        int[] type = new int[] { (int)TYPE_ITEM.I_CHEST_ALL };
        int[] number = new int[] { valueReward };
        UIRewardAll.instance.ShowItem(type, number);
        imgAward.sprite = sprNormal;
        Singleton<ItemManager>.Instance.AddNormalChest(valueReward, CollectChest.SpecialMode);
    }

    private void ShowRewardEpic()
    {
        int[] type = new int[] { (int)TYPE_ITEM.I_CHEST_EPIC };
        int[] number = new int[] { valueReward };
        UIRewardAll.instance.ShowItem(type, number);
        imgAward.sprite = sprEpic;
        Singleton<ItemManager>.Instance.AddEpicChest(valueReward, CollectChest.SpecialMode);
    }
}
