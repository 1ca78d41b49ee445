/*
 * Runs quick play for four-player matches. Show binds each stake button to ClickBet with its own
 * amount. ClickBet checks that the player holds the stake, then hides the popup. Once it is
 * hidden, it either shows the shortfall message or builds a four-player config, gets the
 * combat-power room filters and starts quick play. The gold and crystal messages and the filter
 * lookup are UIQuickPlay1vs1's static helpers.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 1v3 stake popup: quick play against three others for a gold or crystal stake; the winner takes
/// the stakes. A stake above what the player holds is refused.
/// </summary>
public class UIQuickPlay1vs3 : SingletonPopup<UIQuickPlay1vs3>
{
    public const int MATCH_MINUTES = 5;

    public Text txtTitle;
    public Button btnClose;
    public Button[] btnGoldBets;
    public int[] goldBets = { 5000, 20000 };
    public Button[] btnCrystalBets;
    public int[] crystalBets = { 2, 5 };
    /// <summary>Shown while the random-ship event is open: the match is played with a ship drawn at random.</summary>
    public Toggle toggleRandomShip;

    void Start()
    {
        btnClose.onClick.AddListener(() => ClickClose());
    }

    public void Show()
    {
        if (txtTitle != null)
        {
            txtTitle.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_quick_play);
        }
        for (int i = 0; i < btnGoldBets.Length; i++)
        {
            int gold = goldBets[i];
            // Listeners are cleared first so that showing the popup again does not add a second
            // ClickBet to the button; the local copy gives each lambda its own stake. goldBets
            // needs at least as many entries as btnGoldBets.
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
            // The toggle starts off on every show and appears only while the random-ship event is
            // open.
            toggleRandomShip.isOn = false;
            toggleRandomShip.gameObject.SetActive(TSingleton<PVPRandomModeController>.Instance.IsRandomShipOpening());
        }
        Show(null);
    }

    void ClickClose()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    public void ClickBet(int bet, BetType betType)
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        bool enough = betType == BetType.Gold ? GoldInapp.Instance.CheckGold(bet) : GoldInapp.Instance.CheckCrystal(bet);
        if (!enough)
        {
            // The message waits for Hide's callback, so it opens after this popup has closed.
            Hide(() =>
            {
                if (betType == BetType.Gold)
                {
                    UIQuickPlay1vs1.ShowNotEnoghGold();
                }
                else
                {
                    UIQuickPlay1vs1.ShowNotEnoughCrystal();
                }
            });
            return;
        }
        GameManager.difficultLevelCampaign = 0;
        ItemManager.CheckResetPVPRandomShip();
        if (toggleRandomShip != null && toggleRandomShip.gameObject.activeSelf && toggleRandomShip.isOn)
        {
            // The integer overload of Random.Range excludes its maximum, so the ship drawn is 0 to
            // 9.
            ItemManager.pvpRandomShip = Random.Range(0, 10);
        }
        PvPGameConfig config = PvPGameConfig.CreateGameConfig(4, bet, betType, string.Empty, PVPType.PvP1vs3, MATCH_MINUTES);
        Hide(() =>
        {
            // With maxPlayer 4, the filter helper passes false to CalcDevideCPRange, so it asks
            // for the bands of a four-player room rather than a 1v1 one.
            UIQuickPlay1vs1.GetQuickRoomFilter(config, ItemManager.combatPower, (int[] roomFilter) =>
            {
                ItemManager.ParsePvPRandomConfig(ref config);
                config.roomFilters = roomFilter;
                TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
            });
        });
    }
}
