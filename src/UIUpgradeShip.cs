/*
 * Drives the ship upgrade screen, switching between a main-ship tab and a mini-ship tab and
 * showing locked or unlocked views, star ratings, skin notices and skill info. The mini side keeps
 * one selected index: assigning currentIndexMini stores it and tweens the scroll view.
 * ClickSelectMini, ClickBack and ClickNext move that index, and CheckBackNext then refreshes the
 * arrow buttons and UIMiniShip. Awake publishes the static instance before Start wires the
 * buttons, and Start may open straight onto the mini tab when DailyQuestManager requests it. Mini
 * ship unlock costs come from three parallel tables indexed by mini ship.
 */
using DG.Tweening;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIUpgradeShip : MonoBehaviour
{
    public IconPickUpgrade iconPickUpgrade;
    public static UIUpgradeShip instance;
    public Button tabMainShip;
    public Button tabMiniShip;
    public RectTransform rectTabMini;
    public GameObject selectMain;
    public GameObject selectMini;
    public RectTransform panelSelectMain;
    public RectTransform panelSelectMini;
    public GridLayoutGroup gridTab;
    public GameObject groupMain;
    public GameObject groupMini;
    public GameObject uiMain;
    public GameObject uiMini;
    public GameObject uiMainUnlocked;
    public Sprite sprTabActive;
    public Sprite sprTabDeactive;
    public Text txtNameMini;
    public Button btnBack;
    public Button btnNext;
    /// <summary>
    /// Localization keys for mini ship names, indexed like currentIndexMini, so there must be an
    /// entry for every index up to SyncDataUtil.MAX_DRONE - 1.
    /// </summary>
    public static string[] listNameMini = new string[]
    {
        "txt_drone1",
        "txt_drone2",
        "txt_drone3",
        "txt_drone4",
        "txt_drone5",
        "txt_drone6",
        "txt_drone7",
        "txt_drone8"
    };

    [Header("Main Ship")]
    public GameObject[] listMainLock;

    public GameObject[] listMainUnlock;
    public GameObject uiPiece;
    public Text txtPieceLock;
    public Text txtPieceUnlock;
    public Image[] starMain;
    public Sprite sprStarActive;
    public Sprite sprStarDeactive;

    [Header("Mini Ship")]
    public GameObject[] listMiniShip;

    public Button[] btnMiniShip;
    public UIMiniShip uiMiniShip;
    public GameObject[] notiUnlockMini;
    public GameObject notiMiniTab;

    /// <summary>
    /// Entry i is the ticket cost for mini ship i+1. CheckNotiUnlockMini pairs it with the gold
    /// cost at the same index, and both must be met.
    /// </summary>
    private int[] ticketUnlockMini = new int[]
    {
        10,
        20,
        30,
        40,
        50,
        60,
        70,
        80
    };

    private int[] goldUnlockMini = new int[]
    {
        2000,
        5000,
        10000,
        17000,
        26000,
        37000,
        50000,
        70000
    };

    /// <summary>
    /// A piece count at index i is enough on its own to flag mini ship i+1 as unlockable, without
    /// tickets or gold.
    /// </summary>
    private int[] pieceUnlockMini = new int[]
    {
        10,
        20,
        30,
        40,
        50,
        60,
        70,
        80
    };

    /// <summary>
    /// Zero-based selected mini ship. Write it through currentIndexMini so the scroll view follows.
    /// </summary>
    private int _currentIndexMini;
    private Tween twnShipMenuMini;
    private bool isTabMiniShifted;
    public ScrollRect srShipMenuMini;

    [Header("Main Skin")]
    public GameObject notiSkin;

    public GameObject uiMainSkin;
    public GameObject[] mainSkin;
    public GameObject skillShip;
    public GameObject contentSkill;
    public Image iconSkill;
    public Sprite[] sprSkill;
    public Text txtContentSkill;
    public RectTransform rectUnlock;
    /// <summary>
    /// Skill text keys indexed by ship type minus one. Empty entries are still passed to
    /// GetLocalizedValue by SetInfoSkillShip.
    /// </summary>
    private string[] strContentSkill = new string[]
    {
        string.Empty,
        "txt_info_skill_23",
        "txt_info_skill_33",
        string.Empty,
        string.Empty,
        string.Empty,
        "txt_info_skill_73",
        string.Empty,
        string.Empty,
        string.Empty
    };

    /// <summary>
    /// Every assignment, including the ++ and -- in ClickBack and ClickNext, starts a scroll tween
    /// through the setter.
    /// </summary>
    public int currentIndexMini
    {
        get
        {
            return this._currentIndexMini;
        }
        set
        {
            this._currentIndexMini = value;
            this.SetShipMenuIndexMini(this._currentIndexMini);
        }
    }

    /// <summary>
    /// Tweens the scroll view's horizontal position over 0.3 s to index * 0.1425. For example,
    /// index 2 gives 0.285 and index 7 gives about 0.9975, near the right edge.
    /// </summary>
    public void SetShipMenuIndexMini(int index)
    {
        // A running scroll tween is killed without completing, so that rapid selections leave only
        // the newest tween moving the view.
        if (this.twnShipMenuMini != null && this.twnShipMenuMini.IsActive())
        {
            this.twnShipMenuMini.Kill(false);
        }
        this.twnShipMenuMini = DOTween.To(() => this.srShipMenuMini.horizontalNormalizedPosition, delegate(float x)
        {
            this.srShipMenuMini.horizontalNormalizedPosition = x;
        }, (float)index * 0.142500013f, 0.3f);
    }

    /// <summary>
    /// Sets the instance before any other Start can reach it, and shows the first mini ship's name
    /// before any selection is made.
    /// </summary>
    private void Awake()
    {
        instance = this;
        txtNameMini.text = LocalizationManager.Instance.GetLocalizedValue(listNameMini[0]);
    }

    private void Start()
    {
        // The iPad layout widens the select panels and tab cells and lowers the mini ship preview.
        // Other devices put the preview back at its origin.
        if (ItemManager.isIpad)
        {
            panelSelectMain.sizeDelta = new Vector2(880f, 158f);
            panelSelectMini.sizeDelta = new Vector2(880f, 158f);
            gridTab.cellSize = new Vector2(440f, 72f);
            iconPickUpgrade.miniSpaceship.localPosition = new Vector3(0f, -0.4f);
        }
        else
        {
            iconPickUpgrade.miniSpaceship.localPosition = new Vector3(0f, 0f);
        }
        tabMainShip.onClick.AddListener(ClickTabMain);
        tabMiniShip.onClick.AddListener(ClickTabMini);
        btnBack.onClick.AddListener(ClickBack);
        btnNext.onClick.AddListener(ClickNext);
        // The index is still 0 here, so this hides Back, shows Next and fills UIMiniShip for the
        // first mini ship.
        CheckBackNext();
        txtPieceUnlock.text = Singleton<ItemManager>.Instance.GetPiece().ToString();
        // Consumes the one-shot request to open on the mini tab. Clearing the flag means the
        // request applies only to this load.
        if (DailyQuestManager.isGoMiniship)
        {
            ClickTabMini();
            DailyQuestManager.isGoMiniship = false;
        }
    }

    /// <summary>
    /// Closes the skin view and returns to the main group. Toggling the preview off and on makes
    /// Unity run its OnDisable and OnEnable again after it is repositioned.
    /// </summary>
    public void HideUiMainSkin()
    {
        for (int i = 0; i < mainSkin.Length; i++)
        {
            mainSkin[i].SetActive(false);
        }
        uiMainSkin.SetActive(false);
        groupMain.SetActive(true);
        if ((bool)iconPickUpgrade && (bool)iconPickUpgrade.mainSpaceship)
        {
            if (ItemManager.isIpad)
            {
                iconPickUpgrade.mainSpaceship.localPosition = new Vector3(0f, -0.4f);
            }
            else
            {
                iconPickUpgrade.mainSpaceship.localPosition = new Vector3(0f, 0f);
            }
            iconPickUpgrade.mainSpaceship.gameObject.SetActive(false);
            iconPickUpgrade.mainSpaceship.gameObject.SetActive(true);
        }
    }

    public void ShowMainLock(int indexShip)
    {
        // Lock views at indices 0-2 are not hidden by HideAllMain, so they stay as they were.
        HideAllMain();
        listMainLock[indexShip].SetActive(true);
    }

    public void ShowMainUnlock(int indexShip)
    {
        uiMainUnlocked.SetActive(true);
        HideAllMain();
        listMainUnlock[indexShip].SetActive(true);
    }

    /// <summary>
    /// Loops over listMainLock.Length but also indexes listMainUnlock, so both arrays need at least
    /// that length. Only lock views at index 3 and above are deactivated.
    /// </summary>
    private void HideAllMain()
    {
        for (int i = 0; i < listMainLock.Length; i++)
        {
            if (i >= 3)
            {
                listMainLock[i].SetActive(false);
            }
            listMainUnlock[i].SetActive(false);
        }
    }

    /// <summary>
    /// Moves back one through the property, then reselects. ClickSelectMini assigns the same index
    /// again, so the first tween is killed and replaced. At index 0 it only refreshes the arrows.
    /// </summary>
    private void ClickBack()
    {
        if (currentIndexMini > 0)
        {
            currentIndexMini--;
            ClickSelectMini(currentIndexMini);
            Debug.Log(currentIndexMini);
        }
        CheckBackNext();
    }

    private void ClickNext()
    {
        // MAX_DRONE - 1 is the last slot, matching the per-mini arrays and CheckBackNext's upper
        // edge.
        if (currentIndexMini < SyncDataUtil.MAX_DRONE - 1)
        {
            currentIndexMini++;
            ClickSelectMini(currentIndexMini);
        }
        CheckBackNext();
    }

    public void ClickInfoCP()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        PanelCPInfo.Instance.Show();
    }

    /// <summary>
    /// Back is hidden at the first index and Next at the last, and any index between shows both. An
    /// index outside 0..MAX_DRONE-1 leaves the buttons unchanged. UIMiniShip.SetInfo runs on every
    /// call, so each navigation refreshes the detail panel.
    /// </summary>
    private void CheckBackNext()
    {
        if (currentIndexMini == 0)
        {
            btnBack.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(true);
        }
        else if (currentIndexMini == SyncDataUtil.MAX_DRONE - 1)
        {
            btnNext.gameObject.SetActive(false);
            btnBack.gameObject.SetActive(true);
        }
        else if (currentIndexMini > 0 && currentIndexMini < SyncDataUtil.MAX_DRONE - 1)
        {
            btnBack.gameObject.SetActive(true);
            btnNext.gameObject.SetActive(true);
        }
        uiMiniShip.SetInfo();
    }

    private void ClickTabMain()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Gradient is off on the active tab's label and on for the inactive one. ClickTabMini
        // mirrors each of these settings.
        tabMainShip.GetComponentInChildren<Gradient>().enabled = false;
        tabMiniShip.GetComponentInChildren<Gradient>().enabled = true;
        tabMainShip.GetComponent<Image>().sprite = sprTabActive;
        tabMiniShip.GetComponent<Image>().sprite = sprTabDeactive;
        groupMain.SetActive(true);
        if ((bool)iconPickUpgrade && (bool)iconPickUpgrade.mainSpaceship)
        {
            if (ItemManager.isIpad)
            {
                iconPickUpgrade.mainSpaceship.localPosition = new Vector3(0f, -0.4f);
            }
            else
            {
                iconPickUpgrade.mainSpaceship.localPosition = new Vector3(0f, 0f);
            }
        }
        uiMain.SetActive(true);
        groupMini.SetActive(false);
        uiMini.SetActive(false);
        selectMain.SetActive(true);
        selectMini.SetActive(false);
        // The lock view shows pieces owned over SyncDataUtil.PIECE_UNLOCK_GUN10, while the unlock
        // view shows the owned count alone.
        txtPieceLock.text = Singleton<ItemManager>.Instance.GetPiece() + "/" + SyncDataUtil.PIECE_UNLOCK_GUN10;
        txtPieceUnlock.text = Singleton<ItemManager>.Instance.GetPiece().ToString();
    }

    public void ClickTabMini()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        tabMainShip.GetComponentInChildren<Gradient>().enabled = true;
        tabMiniShip.GetComponentInChildren<Gradient>().enabled = false;
        tabMainShip.GetComponent<Image>().sprite = sprTabDeactive;
        tabMiniShip.GetComponent<Image>().sprite = sprTabActive;
        groupMain.SetActive(false);
        uiMain.SetActive(false);
        groupMini.SetActive(true);
        uiMini.SetActive(true);
        selectMain.SetActive(false);
        selectMini.SetActive(true);
        // The mini tab badge is cleared on entry. Only CheckNotiUnlockMini turns it back on.
        notiMiniTab.SetActive(false);
        // Finds the highest-numbered owned mini ship, where GetMiniShip(i) == 1 and i is 1-based.
        // Owning 1, 2 and 4 gives 4, which selects index 3. With none owned, no selection is made
        // and the previous index stays.
        int highestDrone = 0;
        for (int i = 1; i <= SyncDataUtil.MAX_DRONE; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
            {
                highestDrone = i;
            }
        }
        if (highestDrone != 0)
        {
            ClickSelectMini(highestDrone - 1);
        }
        // Drones beyond the fifth would be off-screen, so the tab strip shifts left by one
        // 440-unit cell. This is relative, so it is applied only once.
        if (highestDrone > 5 && !isTabMiniShifted)
        {
            isTabMiniShifted = true;
            rectTabMini.localPosition = new Vector3(rectTabMini.localPosition.x - 440f, rectTabMini.localPosition.y, rectTabMini.localPosition.z);
        }
    }

    /// <summary>
    /// indexShip is zero-based, while ItemManager's seen flag takes the 1-based number. Every mini
    /// button is reset to image 0 before the selected one gets image 1, and only the selected entry
    /// of listMiniShip is left active.
    /// </summary>
    public void ClickSelectMini(int indexShip)
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        currentIndexMini = indexShip;
        Singleton<ItemManager>.Instance.SetSeenNewMini(indexShip + 1);
        notiUnlockMini[currentIndexMini].SetActive(false);
        HideAllMini();
        btnMiniShip[currentIndexMini].GetComponent<ImageChange>().ChangeImageUI(1);
        listMiniShip[currentIndexMini].SetActive(true);
        txtNameMini.text = LocalizationManager.Instance.GetLocalizedValue(listNameMini[currentIndexMini]);
        Debug.Log("txtNameMini.text:" + txtNameMini.text);
        CheckBackNext();
    }

    /// <summary>
    /// Loops to MAX_DRONE, so listMiniShip and btnMiniShip need that many entries.
    /// </summary>
    private void HideAllMini()
    {
        for (int i = 0; i < SyncDataUtil.MAX_DRONE; i++)
        {
            listMiniShip[i].SetActive(false);
            btnMiniShip[i].GetComponent<ImageChange>().ChangeImageUI(0);
        }
    }

    /// <summary>
    /// Base stars come from the ship number: 1-3 give 1, 4-5 give 2, 6 gives 3, 7-8 give 4, 9-10
    /// give 5, and any other number gives 0. Skin 1 adds one star if the base is 4 or less, and
    /// skin 2 or 3 adds two if the base is 3 or less. So ship 6 with skin 2 shows 5, while ship 7
    /// with skin 2 stays at 4, and the result never exceeds the five slots.
    /// </summary>
    public void UpdateStar(int index)
    {
        // All five stars are reset first, so stars from a previously shown ship don't linger.
        for (int i = 0; i < 5; i++)
        {
            starMain[i].sprite = sprStarDeactive;
        }
        int starCount = 0;
        if (index >= 1 && index <= 3)
        {
            starCount = 1;
        }
        else if (index == 4 || index == 5)
        {
            starCount = 2;
        }
        else if (index == 6)
        {
            starCount = 3;
        }
        else if (index == 7 || index == 8)
        {
            starCount = 4;
        }
        else if (index == 9 || index == 10)
        {
            starCount = 5;
        }
        if (GetSkinShipUsing(index) == 1 && starCount <= 4)
        {
            starCount++;
        }
        else if ((GetSkinShipUsing(index) == 2 || GetSkinShipUsing(index) == 3) && starCount <= 3)
        {
            starCount += 2;
        }
        for (int j = 0; j < starCount; j++)
        {
            starMain[j].sprite = sprStarActive;
        }
    }

    /// <summary>
    /// Maps ship numbers 1-10 to ItemManager's static skin index for that ship. Any other number
    /// returns 0, which UpdateStar treats as no skin bonus.
    /// </summary>
    private int GetSkinShipUsing(int ship)
    {
        int result = 0;
        switch (ship)
        {
            case 1:
                result = ItemManager.indexSkinSpaceship1;
                break;
            case 2:
                result = ItemManager.indexSkinSpaceship2;
                break;
            case 3:
                result = ItemManager.indexSkinSpaceship3;
                break;
            case 4:
                result = ItemManager.indexSkinSpaceship4;
                break;
            case 5:
                result = ItemManager.indexSkinSpaceship5;
                break;
            case 6:
                result = ItemManager.indexSkinSpaceship6;
                break;
            case 7:
                result = ItemManager.indexSkinSpaceship7;
                break;
            case 8:
                result = ItemManager.indexSkinSpaceship8;
                break;
            case 9:
                result = ItemManager.indexSkinSpaceship9;
                break;
            case 10:
                result = ItemManager.indexSkinSpaceship10;
                break;
        }
        return result;
    }

    public void ClickClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The clan opens only when GAMESTATE.isClan is set and the decoded level is at least 20. A
        // stored currentID reuses the saved id and name and drops the chat connection before
        // InitClan. Without one, name input is shown first.
        if (GAMESTATE.isClan)
        {
            if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= 20)
            {
                if (!string.IsNullOrEmpty(PlayerPrefs.GetString("currentID")))
                {
                    GAMESTATE.user_id = PlayerPrefs.GetString("currentID");
                    GAMESTATE.name = PlayerPrefs.GetString("NameUser", string.Empty);
                    ChatHandler.Instance.Disconnected();
                    Singleton<RaldaRia>.Instance.InitClan();
                }
                else
                {
                    UIInputName.Instance.Show(null);
                }
            }
            else
            {
                DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 20), null, null, LocalizationManager.Instance.GetLocalizedValue("txt_chat_clan"));
            }
        }
        else
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_coming_soon), null, null, string.Empty);
        }
    }

    /// <summary>
    /// Scans mini ships in order and badges the first locked one (GetMiniShip == 0) that is
    /// affordable, meaning enough tickets plus a passing CheckGold, or enough pieces alone. It then
    /// returns at once, so later badges are left untouched. For example, with mini 1 owned, 25
    /// tickets, CheckGold(5000) passing and 15 pieces, mini 2 (20 tickets, 5000 gold) gets the
    /// badge and the loop stops.
    /// </summary>
    public void CheckNotiUnlockMini()
    {
        for (int i = 0; i < SyncDataUtil.MAX_DRONE; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i + 1) == 0)
            {
                if ((Singleton<ItemManager>.Instance.GetTicketMiniship() >= ticketUnlockMini[i] && Singleton<GoldInapp>.Instance.CheckGold(goldUnlockMini[i])) || Singleton<ItemManager>.Instance.GetPiece() >= pieceUnlockMini[i])
                {
                    notiUnlockMini[i].SetActive(true);
                    notiMiniTab.SetActive(true);
                    return;
                }
                else
                {
                    notiUnlockMini[i].SetActive(false);
                }
            }
            else
            {
                notiUnlockMini[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns true only when the decoded GetSpaceShipPrefsNew value is non-zero, the skin notice
    /// hasn't been clicked, and the ship's skin key decodes to 0 while its price is met. The key is
    /// built from GAMESTATE.SKIN with 21, 31 and so on up to 101, but with 12 for ship 1. Ships 1-9
    /// are priced in crystals and ship 10 in at least 100 pieces. Any other ship number returns
    /// false.
    /// </summary>
    public bool CheckNotiUnlockSkin(int typeShip)
    {
        if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(typeShip)) == 0)
        {
            return false;
        }
        if (Singleton<ItemManager>.Instance.GetClickSkin(typeShip) == 1)
        {
            return false;
        }
        switch (typeShip)
        {
            case 1:
                if (DecodeData.Get(GAMESTATE.SKIN + 12) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(150))
                {
                    return true;
                }
                break;
            case 2:
                if (DecodeData.Get(GAMESTATE.SKIN + 21) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(100))
                {
                    return true;
                }
                break;
            case 3:
                if (DecodeData.Get(GAMESTATE.SKIN + 31) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(100))
                {
                    return true;
                }
                break;
            case 4:
                if (DecodeData.Get(GAMESTATE.SKIN + 41) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(120))
                {
                    return true;
                }
                break;
            case 5:
                if (DecodeData.Get(GAMESTATE.SKIN + 51) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(150))
                {
                    return true;
                }
                break;
            case 6:
                if (DecodeData.Get(GAMESTATE.SKIN + 61) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(170))
                {
                    return true;
                }
                break;
            case 7:
                if (DecodeData.Get(GAMESTATE.SKIN + 71) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(200))
                {
                    return true;
                }
                break;
            case 8:
                if (DecodeData.Get(GAMESTATE.SKIN + 81) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(250))
                {
                    return true;
                }
                break;
            case 9:
                if (DecodeData.Get(GAMESTATE.SKIN + 91) == 0 && Singleton<GoldInapp>.Instance.CheckCrystal(500))
                {
                    return true;
                }
                break;
            case 10:
                if (DecodeData.Get(GAMESTATE.SKIN + 101) == 0 && Singleton<ItemManager>.Instance.GetPiece() >= 100)
                {
                    return true;
                }
                break;
        }
        return false;
    }

    public void ClickRequireVip()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SceneManager.LoadScene("Vip");
    }

    /// <summary>
    /// typeSpaceship is 1-based, and both sprSkill and strContentSkill are indexed by typeSpaceship
    /// - 1, so ship 2 uses key txt_info_skill_23.
    /// </summary>
    public void SetInfoSkillShip(int typeSpaceship)
    {
        iconSkill.sprite = sprSkill[typeSpaceship - 1];
        txtContentSkill.text = LocalizationManager.Instance.GetLocalizedValue(strContentSkill[typeSpaceship - 1]);
    }
}
