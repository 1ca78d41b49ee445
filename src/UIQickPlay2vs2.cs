/*
 * Runs the 2vs2 quick-play popup, which offers one gold-bet entry and two crystal-bet entries,
 * plus a help view inside the popup. Show rebinds the bet buttons and opens the popup. A bet click
 * checks the play condition and the balance, builds a four-player PvPGameConfig, and hides the
 * popup. Once it has closed, it fetches a room filter for the player's combat power and starts
 * quick play through PvPGameFlowHandler.
 */
using UnityEngine.UI;
using System;
using BraroTo;
using ABIPlugins;
using Localization;
using UnityEngine;
using Newtonsoft.Json;

public class UIQickPlay2vs2 : SingletonPopup<UIQickPlay2vs2> {
    public GameObject groupButton;
    public GameObject groupHelp;
    public Button btnHelpOK;

    public Button btnHelp;
    public Button btnClose;
    public Button btnGold20000;
    public Button btnCrystal2;
    public Button btnCrystal7;
    public Text txtTitle;

    void Start() {
        // The close listener is added once here, while the other buttons are rebound on every
        // Show.
        btnClose.onClick.AddListener(
            () => ClickClose()
        );
        txtTitle.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_quick_play);
    }

    /// <summary>
    /// Clearing the listeners first keeps repeated Show calls from stacking duplicate handlers,
    /// which would otherwise start several matches from one click.
    /// </summary>
    public void Show() {
        btnGold20000.onClick.RemoveAllListeners();
        btnCrystal2.onClick.RemoveAllListeners();
        btnCrystal7.onClick.RemoveAllListeners();
        btnHelp.onClick.RemoveAllListeners();
        btnHelpOK.onClick.RemoveAllListeners();
        btnGold20000.onClick.AddListener(
            () => ClickGoldQuickPlay(20000, 10)
        );
        btnCrystal2.onClick.AddListener(
            () => ClickOnlineCrystal(2)
        );
        btnCrystal7.onClick.AddListener(
            () => ClickOnlineCrystal(7)
        );
        btnHelp.onClick.AddListener(
            () => ClickHelpPvPCrazy()
        );
        btnHelpOK.onClick.AddListener(
            () => OnClickHelpOK()
        );
        Show(null);
    }

    void ClickClose() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    void ClickGoldQuickPlay(int gold, int index) {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!UIQuickPlay1vs1.CheckPlayCondition(8, 70000, false)) {
            return;
        }
        // Built before the balance check, so the same config object is captured by the hide
        // callback below.
        PvPGameConfig config = PvPGameConfig.CreateGameConfig(4, gold, BetType.Gold, String.Empty, PVPType.PvP2vs2, 5);
        if(GoldInapp.Instance.CheckGold(gold)) {
            GameManager.difficultLevelCampaign = 0;
            Hide(() => {
                // The room search starts only after the popup has finished hiding. The config is
                // parsed by ref first and the room filter is assigned after that parse.
                UIQuickPlay1vs1.GetQuickRoomFilter(config, ItemManager.combatPower, (int[] roomFilter) => {
                    ItemManager.ParsePvPRandomConfig(ref config);
                    config.roomFilters = roomFilter;
                    TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
                    AnalysticManager.Instance.PlayMode(ModePlay.PvPTeam);
                });
            });
        } else {
            Hide(() => {
                UIQuickPlay1vs1.ShowNotEnoghGold();
            });
        }
    }

    void ClickOnlineCrystal(int crystal) {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!UIQuickPlay1vs1.CheckPlayCondition(8, 0, false)) {
            return;
        }
        if(GoldInapp.Instance.CheckCrystal(crystal)) {
            // A 7-crystal bet selects the crazy variant. That bet must pass the crazy-mode check,
            // and passing it turns on full skills and turns off the super-league skin before the
            // config is built. Any other amount instead requires a combat power of at least 70000.
            // For example, a 2-crystal bet at 65000 shows the minimum-power message and returns.
            if(crystal == 7) {
                if(!UIQuickPlay1vs1.CheckCPCrazyMode(crystal, 200000)) {
                    return;
                } else {
                    ItemManager.isPvpFullSkill = true;
                    ItemManager.DisableSkinSuperLeague();
                }
            } else {
                if(ItemManager.combatPower < 70000) {
                    string msg = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 70000);
                    DialogConfirm.Instance.Show(msg);
                    return;
                }
            }
            GameManager.difficultLevelCampaign = 0;
            PVPType mPVPType;
            if(crystal == 7) {
                mPVPType = PVPType.PvP2vs2Crazy;
            } else {
                mPVPType = PVPType.PvP2vs2;
            }
            PvPGameConfig config = PvPGameConfig.CreateGameConfig(4, crystal, BetType.Crystal, String.Empty, mPVPType, 5);
            Hide(() => {
                UIQuickPlay1vs1.GetQuickRoomFilter(config, ItemManager.combatPower, (int[] roomFilter) => {
                    ItemManager.ParsePvPRandomConfig(ref config);
                    config.roomFilters = roomFilter;
                    TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
                    AnalysticManager.Instance.PlayMode(ModePlay.PvPTeam);
                });

            });
        } else {
            Hide(() => {
                UIQuickPlay1vs1.ShowNotEnoughCrystal();
            });
        }
    }

    void ClickHelpPvPCrazy() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The help view and the bet buttons are toggled as a pair, so only one of the two groups
        // is visible at a time.
        groupHelp.SetActive(true);
        groupButton.SetActive(false);
    }
    public void OnClickHelpOK() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        groupHelp.SetActive(false);
        groupButton.SetActive(true);
    }
}
