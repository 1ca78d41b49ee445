using System;
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 1v1 stake popup: quick play with a gold or crystal stake, or a private room with a code for a
/// friend. It also holds the play gates and the room filters the other PvP popups use. A stake
/// above what the player holds is refused.
/// </summary>
public class UIQuickPlay1vs1 : SingletonPopup<UIQuickPlay1vs1>
{
    public const int MATCH_MINUTES = 3;

    public Text txtTitle;
    public Button btnClose;
    public Button[] btnGoldBets;
    public int[] goldBets = { 1000, 5000, 20000 };
    public Button[] btnCrystalBets;
    public int[] crystalBets = { 2, 5 };
    /// <summary>Shown while the random-ship event is open: the match is played with a ship drawn at random.</summary>
    public Toggle toggleRandomShip;

    private bool isCreateRoom;

    void Start()
    {
        btnClose.onClick.AddListener(() => ClickClose());
    }

    /// <summary>
    /// isCreateRoom: the stake opens a private room with a code; otherwise it starts quick play.
    /// </summary>
    public void Show(bool isCreateRoom)
    {
        this.isCreateRoom = isCreateRoom;
        if (txtTitle != null)
        {
            txtTitle.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(isCreateRoom ? LocalizationKey.btn_invite_fr : LocalizationKey.btn_quick_play);
        }
        for (int i = 0; i < btnGoldBets.Length; i++)
        {
            int gold = goldBets[i];
            btnGoldBets[i].onClick.RemoveAllListeners();
            btnGoldBets[i].onClick.AddListener(() => ClickBet(gold, BetType.Gold));
        }
        for (int i = 0; i < btnCrystalBets.Length; i++)
        {
            int crystal = crystalBets[i];
            btnCrystalBets[i].onClick.RemoveAllListeners();
            btnCrystalBets[i].onClick.AddListener(() => ClickBet(crystal, BetType.Crystal));
        }
        if (toggleRandomShip != null)
        {
            toggleRandomShip.isOn = false;
            toggleRandomShip.gameObject.SetActive(!isCreateRoom && TSingleton<PVPRandomModeController>.Instance.IsRandomShipOpening());
        }
        Show(null);
    }

    void ClickClose()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    /// <summary>
    /// Starts the match with the stake, or refuses it when the player does not hold it.
    /// </summary>
    public void ClickBet(int bet, BetType betType)
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        bool enough = betType == BetType.Gold ? GoldInapp.Instance.CheckGold(bet) : GoldInapp.Instance.CheckCrystal(bet);
        if (!enough)
        {
            Hide(() =>
            {
                if (betType == BetType.Gold)
                {
                    ShowNotEnoghGold();
                }
                else
                {
                    ShowNotEnoughCrystal();
                }
            });
            return;
        }
        GameManager.difficultLevelCampaign = 0;
        ItemManager.CheckResetPVPRandomShip();
        if (toggleRandomShip != null && toggleRandomShip.gameObject.activeSelf && toggleRandomShip.isOn)
        {
            ItemManager.pvpRandomShip = UnityEngine.Random.Range(0, 10);
        }
        if (isCreateRoom)
        {
            string code = UnityEngine.Random.Range(100000, 1000000).ToString();
            PvPGameConfig config = PvPGameConfig.CreateGameConfig(2, bet, betType, code, PVPType.PvP1vs1, MATCH_MINUTES);
            Hide(() =>
            {
                TSingleton<PvPGameFlowHandler>.Instance.CreateRoomWithCode(config);
            });
            return;
        }
        PvPGameConfig quickConfig = PvPGameConfig.CreateGameConfig(2, bet, betType, string.Empty, PVPType.PvP1vs1, MATCH_MINUTES);
        Hide(() =>
        {
            GetQuickRoomFilter(quickConfig, ItemManager.combatPower, (int[] roomFilter) =>
            {
                ItemManager.ParsePvPRandomConfig(ref quickConfig);
                quickConfig.roomFilters = roomFilter;
                TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(quickConfig);
            });
        });
    }

    /// <summary>
    /// Whether the player may play: the campaign passed up to the level, at least the combat power,
    /// and, when nameRequired, a name of their own (a guest is asked for one first).
    /// </summary>
    public static bool CheckPlayCondition(int level, int combatPower, bool nameRequired)
    {
        LocalizationManager localization = TSingleton<LocalizationManager>.Instance;
        if (DecodeData.Get(GAMESTATE.LEVEL, 1) <= level)
        {
            DialogConfirm.Instance.Show(localization.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, level));
            return false;
        }
        if (ItemManager.combatPower < combatPower)
        {
            DialogConfirm.Instance.Show(localization.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, combatPower));
            return false;
        }
        string name = PlayerPrefs.GetString("NameUser", string.Empty);
        if (nameRequired && (name == string.Empty || name == "NoName"))
        {
            UIInputName.Instance.Show(null);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Crazy mode (full skills) asks for the stake and at least the combat power.
    /// </summary>
    public static bool CheckCPCrazyMode(int crystal, int combatPower)
    {
        if (!GoldInapp.Instance.CheckCrystal(crystal))
        {
            ShowNotEnoughCrystal();
            return false;
        }
        if (ItemManager.combatPower < combatPower)
        {
            DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, combatPower));
            return false;
        }
        return true;
    }

    /// <summary>
    /// The filters quick play tries, in order: the bands of the player's combat power league.
    /// </summary>
    public static void GetQuickRoomFilter(PvPGameConfig config, int combatPower, Action<int[]> callback)
    {
        int range = (int)RoomManager.CalcCPRange(combatPower);
        callback(RoomManager.CalcDevideCPRange(config.maxPlayer == 2, range));
    }

    public static void ShowNotEnoghGold()
    {
        DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold));
    }

    public static void ShowNotEnoughCrystal()
    {
        DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal));
    }
}
