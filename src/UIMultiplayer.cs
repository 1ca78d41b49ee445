/*
 * Drives the multiplayer menu screen: Awake publishes the component through the static instance,
 * and Start wires every mode button, sets up the season button, music, name prompt, chat state and
 * the X2 match display. Each mode button follows the same path: play the click sound, check the
 * room connection, pass a play-condition gate, set ItemManager.maxPlayer, register the PvP flow
 * mode with PvPGameFlowHandler, then open that mode's popup. Create and Join go through an
 * asynchronous server validation instead of the local gate, while Arena and Ranking change scenes
 * through WaitScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Localization;

public class UIMultiplayer : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so other scripts can reach it from their own Start but not from an
    /// earlier Awake.
    /// </summary>
    public static UIMultiplayer instance;

    public GameObject btnPVPSaleX2;
    public GameObject currentPVPSaleX2;
    public Text txtMatchX2;
    public Button btnHelpCp;
    public Button btnArena;
    public Button btnPVPRanking;
    public GameObject btnSeason;

    public GameObject fxMulti;
    public GameObject fxMultiTeam;
    //Button 1vs1
    [Header("1vs1")]
    public Button btnQuickMatch1vs1;
    public Button btnCreate1vs1;
    public Button btnJoin1vs1;
    public Button btnHelp1vs1;
    //Button 1vs3
    [Header("1vs3")]
    public Button btnQuickMatch1vs3;
    public Button btnHelp1vs3;
    //Button 2vs2
    [Header("2vs2")]
    public Button btnQuickMatch2vs2;
    public Button btnHelp2vs2;

    [Header("Chat World")]
    public Button btnChatWorld;
    public GameObject notiRewardPVP;

    void Awake() {
        instance = this;
    }

    void Start() {
        // The season entry is hidden only when the flag is exactly 0; any other value leaves it as
        // placed in the scene.
        if(ItemManager.on_off_pvp_season == 0) {
            btnSeason.SetActive(false);
        }
        SoundManager.instance.PlayMenuMusicBg();
        // Marks that the player has left the home screen; other scripts read this shared static
        // flag.
        ItemManager.isHome = false;
        btnPVPRanking.onClick.AddListener(
            () => ClickPVPRanking()
        );
        //1vs1
        btnQuickMatch1vs1.onClick.AddListener(
            () => ClickQuickMatch1vs1()
        );
        btnCreate1vs1.onClick.AddListener(
            () => ClickCreate1vs1()
        );
        btnJoin1vs1.onClick.AddListener(
            () => ClickJoin1vs1()
        );
        btnHelp1vs1.onClick.AddListener(
            () => ClickHelp(true)
        );
        btnHelpCp.onClick.AddListener(
            () => ClickHelpCp()
        );
        btnArena.onClick.AddListener(
            () => ClickArena()
        );
        //1vs3
        btnQuickMatch1vs3.onClick.AddListener(
            () => ClickQuickMatch1vs3()
        );
        //2vs2
        btnQuickMatch2vs2.onClick.AddListener(
            () => ClickQuickMatch2vs2()
        );
        btnHelp1vs3.onClick.AddListener(
            () => ClickHelp(false)
        );
        btnHelp2vs2.onClick.AddListener(
            () => ClickHelpPVPTeam()
        );


        // A guest with no stored name, or with the "NoName" placeholder, is asked to enter one
        // before playing; a logged-in player is never prompted here.
        if(!SingletonGame<FBManager>.Instance.isLogin) {
            if(PlayerPrefs.GetString("NameUser", string.Empty) == string.Empty || PlayerPrefs.GetString("NameUser", string.Empty) == "NoName") {
                UIInputName.Instance.Show(null);
            }
        }
        StartCoroutine(WaitShowFxMulti());
        // The flag is cleared before the chat panel opens, so a later visit to this screen does
        // not reopen chat unless the flag is set again.
        if(ItemManager.fromChat) {
            ItemManager.fromChat = false;
            ChatPanelManager.Instance.OnClickShow();
        } else {
            ChatHandler.Instance.Disconnected();
        }
        CheckStateX2Reward();
    }
    /// <summary>
    /// Shows progress when any X2 matches are counted and the purchase button otherwise, so exactly
    /// one of the two objects is active. For example, 3 matches of a maximum of 10 show "3/10" and
    /// hide the button. It is public so it can be called again after the count changes.
    /// </summary>
    public void CheckStateX2Reward() {
        if(ItemManager.Instance.GetPVPMatchX2() != 0) {
            currentPVPSaleX2.SetActive(true);
            txtMatchX2.text = ItemManager.Instance.GetPVPMatchX2() + "/" + ItemManager.Instance.GetMaxPVPMatchX2();
            btnPVPSaleX2.SetActive(false);
        } else {
            currentPVPSaleX2.SetActive(false);
            btnPVPSaleX2.SetActive(true);
        }
    }
    /// <summary>
    /// Staggers the two effects: the single-mode effect appears one second after Start and the team
    /// effect one second after that. The null checks let a scene leave either effect unassigned.
    /// </summary>
    IEnumerator WaitShowFxMulti() {
        yield return new WaitForSeconds(1);
        if(fxMulti != null) {
            fxMulti.SetActive(true);
        }
        yield return new WaitForSeconds(1);
        if(fxMultiTeam != null) {
            fxMultiTeam.SetActive(true);
        }
    }

    /// <summary>
    /// Looks for the lowest rank from 2 up to the player's current level whose reward entry reads
    /// 0, and lights the notice if one exists. For example, at level 4 with entries for 2 and 3
    /// nonzero and 4 zero, the loop stops at 4 and shows the notice. Levels of 1 or below return at
    /// once, and the notice is never turned off here.
    /// </summary>
    void CheckNotiRewardPVP() {
        int level = PVPPointCalculator.GetLevelPvP(DecodeData.Get(GAMESTATE.PVP_POINT, 0));
        if(level <= 1) {
            return;
        }
        int currentRewardLevel = 0;
        for(int i = 2; i <= level; i++) {
            if(ItemManager.Instance.GetRewardPVPRank(i) == 0) {
                currentRewardLevel = i;
                break;
            }
        }
        if(currentRewardLevel != 0) {
            notiRewardPVP.SetActive(true);
        }
    }

    void ClickPVPRanking() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

        if(!RoomManager.CheckConnection()) {
            return;
        }

        WaitScene.Instance.LoadScene("PvPRanking");
    }

    //Mode 1vs1
    void ClickQuickMatch1vs1() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!RoomManager.CheckConnection()) {
            return;
        }
        // Quick 1vs1 uses a local check; Create and Join skip it and use the server-side
        // validation instead.
        if(!UIQuickPlay1vs1.CheckPlayCondition(4, 0, true)) {
            return;
        }
        // Set before the popup opens, so the two-player size is already in place when the match
        // flow reads it.
        ItemManager.maxPlayer = 2;
        TSingleton<PvPGameFlowHandler>.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);
        UIQuickPlay1vs1.Instance.Show(false);
    }

    void ClickCreate1vs1() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!RoomManager.CheckConnection()) {
            return;
        }
        ItemManager.maxPlayer = 2;

        // The loading overlay covers the asynchronous validation, and it is hidden before ok is
        // tested so it also clears when validation fails.
        WaitScene.Instance.ShowLoading();
        BraroTo.RequestMananger.ValidateBeforePlay((ok) => {
            WaitScene.Instance.HideLoading();
            if(ok) {
                TSingleton<PvPGameFlowHandler>.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);
                UIQuickPlay1vs1.Instance.Show(true);
            }
        });
    }

    void ClickJoin1vs1() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!RoomManager.CheckConnection()) {
            return;
        }
        ItemManager.maxPlayer = 2;

        WaitScene.Instance.ShowLoading();
        BraroTo.RequestMananger.ValidateBeforePlay((ok) => {
            WaitScene.Instance.HideLoading();
            if(ok) {
                TSingleton<PvPGameFlowHandler>.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);
                UIDialogJoin.Instance.Show();
            }
        });
    }

    //Mode 1vs 3
    void ClickQuickMatch1vs3() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!RoomManager.CheckConnection()) {
            return;
        }
        // 1vs3 and 2vs2 use the same gate arguments and room size of 4, but 1vs3 still registers
        // the single-player flow mode.
        if(!UIQuickPlay1vs1.CheckPlayCondition(8, 70000, false)) {
            return;
        }
        ItemManager.maxPlayer = 4;
        TSingleton<PvPGameFlowHandler>.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);
        UIQuickPlay1vs3.Instance.Show();
    }

    // Mode 2vs2
    void ClickQuickMatch2vs2() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!RoomManager.CheckConnection()) {
            return;
        }
        if(!UIQuickPlay1vs1.CheckPlayCondition(8, 70000, false)) {
            return;
        }
        ItemManager.maxPlayer = 4;
        TSingleton<PvPGameFlowHandler>.Instance.SetPhotoEventCallback(PVPMode.PVPTeam);
        UIQickPlay2vs2.Instance.Show();
    }

    // Help
    void ClickHelp(bool twoPlayer) {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(twoPlayer) {
            // The 1vs1 help takes no argument, while the other text is formatted with "X".
            DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_each_type_pvp_double));
        } else {
            DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_each_type_pvp_x4, "X"));
        }

    }
    // Help 2vs2
    void ClickHelpPVPTeam() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_pvp2vs2_help"));

    }

    // Help CP
    void ClickHelpCp() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        PanelCPInfo.Instance.Show();

    }
    void ClickArena() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!UIQuickPlay1vs1.CheckPlayCondition(8, 0, false)) {
            return;
        }

        ShowLoading();
        // Invoke finds the target by its method name, so renaming LoadArenaHome breaks this call
        // without a compile error. The loading overlay stays up for the two-second delay before
        // the scene change.
        Invoke("LoadArenaHome", 2f);
    }

    void LoadArenaHome() {
        HideLoading();
        WaitScene.Instance.LoadScene("ArenaHome");
    }

    void ShowLoading() {
        WaitScene.Instance.ShowLoading();
    }
    void HideLoading() {
        WaitScene.Instance.HideLoading();
    }
    #region PVP Season 
    public void ClickBuyPVPX2Reward() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        UIPVPSale.Instance.Show(null);
    }

    public void ClickNewSeason() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The reward panel opens only when the device reports some network reachability; otherwise
        // a check-internet message is shown instead.
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_check_internet));
            return;
        }
        UIPVPReward.Instance.Show();
    }
    #endregion
}
