/*
 * Drives the clan home screen. Start adjusts the layout for tablet and tall screens, then wires
 * the buttons, starts the donate and accumulated-claim checks, and opens the my-clan tab. Three
 * tabs (my clan, search and clan list) are switched through clanState and ControllerActiveObject.
 * The my-clan tab is filled from the static GAMESTATE clan and member data. Server calls go
 * through DungRequestBehaviour request objects with typed callbacks: most raise the UIWating
 * overlay first, and the matching callback hides it with a message or opens a popup. The static
 * popup list works as a stack that BackAction unwinds before it closes chat or leaves for the Home
 * scene.
 */
using ABIPlugins;
using Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Holds UI references assigned in the Inspector plus cached server lists. The handler region at
/// the bottom holds the callbacks given to DungRequestBehaviour, overloaded by parameter type so
/// that one name can serve as the bool, string, int or list callback of a request.
/// </summary>
public class ClanHomeManager : Singleton<ClanHomeManager>
{
    /// <summary>
    /// Stack of open popups that BackAction consumes newest first. It is static, so it outlives the
    /// scene, and Start clears it.
    /// </summary>
    public static List<GameObject> popup = new List<GameObject>();
    /// <summary>
    /// True only until the my-clan panel is first filled, so the clan point notice marker shows
    /// once per instance of this manager.
    /// </summary>
    bool isShowNotiClanPoint = true;

    [Header("Main")]

    public GridLayoutGroup gridBtnTop;
    public GridLayoutGroup gridBtnBottom;
    public GridLayoutGroup gridFeatures;
    /// <summary>
    /// Scroll areas whose bottom edge Start lowers on tall screens.
    /// </summary>
    public RectTransform[] rectScrollClan;
    public Button btnMainMyclan;
    public Button btnMainSearch;
    public Button btnMainClans;

    /// <summary>
    /// listObjectMain and listBtnMain are parallel lists: index i is a tab panel and its tab button
    /// image, and ControllerActiveObject selects one from clanState minus one.
    /// </summary>
    public List<GameObject> listObjectMain;
    public List<Image> listBtnMain;

    public Sprite activeBtn;
    public Sprite inActiveBtn;
    public Sprite inActiveBtnDonate;

    /// <summary>
    /// Current tab. The Button methods return early when it already matches, so clicking the open
    /// tab again only plays the click sound.
    /// </summary>
    public ClanState clanState;

    [Header("MyClan")]
    public GameObject myClan;
    public GameObject noClan;
    public UINoClan uiNoClan;

    public Text dailyQuestCP;
    public Text weeklyQuestCP;
    public Text tournamentQuestCP;
    public Text pvpCP;
    public Text bossWorldCP;
    public Text signInCP;
    public Text donateCP;

    public Text clanName;
    public Text leaderName;
    public Image avatarUser;
    public Image avatarClanInfor;
    public Image avatarDecorClan;

    public Text clanRank;
    public Text clanPointInfor;
    public Text clanGoldInfor;
    public Text clanGoldMarket;
    public Text memberInfor;
    public Text levelRequireInfor;
    public Text feeJoinInfor;
    public Text descriptions;

    public Text myClanGold;
    public Text myClanPoint;

    public Button btnDetailClanPoint;
    public GameObject ojNotiClanPoint;
    public Button btnDetailClanGold;

    public Button btnLeaderBoard;

    public Button btnRewardClan;
    public Text txtRewardClan;

    public Button btnDonate;

    public Button btnShopClan;

    public Button btnLeaveClan;
    public Button btnShowListAskJoinClan;
    public Button btnShowListSentAskJoinClan;

    public Sprite inActiveBtnFeature;
    public Sprite activeBtnFeature;
    public GameObject obFeature;

    public Button btnPvPClan;
    public Button btnBossClan;
    public Button btnExpandClan;
    public Button btnEditClan;
    public Button btnFeature;
    public GameObject notiFeature;

    [Header ("Search")]
    public InputField nameSearch;
    public Button btnSearch;
    public HandleListClanInfor ListClanSearch;
    public GameObject noReq;

    [Header("Clans")]
    public Button btnTop;
    public HandleListClanInfor handleListFethClanRandom;  

    [Header("Popup")]
    public PopupEditClan popupEditClan;
    public PopupTopClan popupTopClan;
    public PopupTopMember popupTopMember;
    public PopupNotification popupNotification;
    public PopupChooseAvatar PopupChooseAvatar;
    public PopupCreatClan popupCreatClan;
    public PopupDonate popupDonate;
    public PopupShop popupShop;
    public PopupReward popupReward;
    public PopupSentListAskJoinClan popupSentListAskJoinClan;
    public PopupListAskJoinClan popupListAskJoinClan;
    public PopupClanPointReward popupClanPointReward;
    public PopupClan popupWhatIsClanPoint;
    public PopupClan popupWhatIsClanGold;
    public ShowClanDetailInfor popupTopMemberOtherClan;
    public PopupExpandClan popupExpand;
    public PopupPvPClan popupPvPClan;
    public PopupShowListSendClanPvPReq popupShowListSendClanPvPReq;
    public PopupListReqClanPvP popupListReqClanPvP;
    public PopupClanFeature popupClanFeature;
    
    /// <summary>
    /// Caches: FetchRamdomClan and ReadTopClan ask the server only while the matching list is
    /// empty, so a reply is reused for the rest of the scene.
    /// </summary>
    private List<Clan.ClanInfo> listClanFethRandom = new List<Clan.ClanInfo>();
    private List<Clan.ClanInfo> listTopClan = new List<Clan.ClanInfo>();
    private List<Clan.MemberInfo> listMemberInfor = new List<Clan.MemberInfo>();
    /// <summary>
    /// Clan whose members were last requested in ReadMemeberOtherClan; it is handed to the detail
    /// popup when the reply arrives.
    /// </summary>
    private Clan.ClanInfo showClan;

    public static int chooseAvatar;
    /// <summary>
    /// Set false by BackAction when it closes a popup; being static, it keeps its value across
    /// scene loads.
    /// </summary>
    public static bool isBack = true;
    /// <summary>
    /// Result of the accumulated-claim check, with -1 stored as 0.
    /// </summary>
    public static int checkClaimAccum;
    /// <summary>
    /// Status from the attendance check that GetRewardClan branches on: 0 opens the clan point
    /// reward popup, 1 sends the attendance claim, and 2 reads the reward history.
    /// </summary>
    public int checkReward;
    /// <summary>
    /// Starts true and is replaced by the donate check result; ShowDonate opens its popup only
    /// while this is true.
    /// </summary>
    private bool isDonate = true;
    #region SECTION: BACK ACTION

    /// <summary>
    /// Handles one back step in priority order: nothing while the no-clan help is showing, else
    /// close the newest popup, else hide the chat panel, else load the Home scene. Every object in
    /// popup needs a PopupClan component, because the top entry is closed through it.
    /// </summary>
    public void BackAction()
    {
        int popupCount = popup.Count;
        if (uiNoClan.isShowHelp == false)
        {
            Debug.Log("count popup" + popup.Count);
            if (popupCount > 0)
            {
                isBack = false;
                // Hide runs before RemoveAt while the entry is still at the end. With three
                // popups, index 2 is hidden and removed, leaving two for the next back press.
                popup[popupCount - 1].GetComponent<PopupClan>().Hide();
                popup.RemoveAt(popupCount - 1);

            }
            else if (ChatPanelManager.Instance.isShowed)
            {
                ChatPanelManager.Instance.OnHideClick();
            }
            else
            {
                WaitScene.Instance.LoadScene("Home");
            }
        }

    }
    #endregion
    #region SECTION: START - INIT

    void Start()
    {
        // On iPad-flagged devices the grid cells are enlarged before anything else is set up.
        if (ItemManager.isIpad)
        {
            gridBtnTop.cellSize = new Vector2(320f, 85f);
            gridBtnBottom.cellSize = new Vector2(320f, 85f);
            gridFeatures.cellSize = new Vector2(160f, 114f);
        }
        // Height over width gives the aspect. A 1080x1920 portrait screen is about 1.78 and is
        // left as is; 1080x2160 is 2.0 and lowers each scroll bottom by 140; 1080x2340 is about
        // 2.17 and lowers it by 165.
        float ratio = (float)Screen.height / Screen.width;
        if (ratio > 1.8f && ratio < 2.16f)
        {
            for (int i = 0; i < rectScrollClan.Length; i++)
            {
                rectScrollClan[i].SetBottom(rectScrollClan[i].GetBottom() - 140);
            }
        }
        else if (ratio >= 2.16f)
        {
            for (int i = 0; i < rectScrollClan.Length; i++)
            {
                rectScrollClan[i].SetBottom(rectScrollClan[i].GetBottom() - 165);
            }
        }

        // popup is static and survives scene loads, so entries left from an earlier visit are
        // cleared before any tab opens.
        popup.Clear();
        Init();
        SoundManager.instance.PlayMusic(GAMESTATE.MUSIC_CLAN, true);       
        // Marks the first clan visit; the flag is written once and is not reset here.
        if(PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_CLAN,0) == 0)
        {
            PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_CLAN, 1);
        }
    }

    /// <summary>
    /// Adds the listeners; because AddListener stacks, a second call would make each click fire
    /// twice. It then starts the donate and accumulated-claim checks and the avatar download, and
    /// opens the my-clan tab.
    /// </summary>
    private void Init()
    {
        btnMainClans.onClick.AddListener(ButtonClans);
        btnMainMyclan.onClick.AddListener(ButtonMyClan);
        btnMainSearch.onClick.AddListener(ButtonSearch);  
        btnTop.onClick.AddListener(ReadTopClan);       
        btnShopClan.onClick.AddListener(ShowShopClan);
        btnDonate.onClick.AddListener(ShowDonate);
        btnEditClan.onClick.AddListener(ShowEditClan);
        btnExpandClan.onClick.AddListener(ClickExPandClan);
        btnLeaderBoard.onClick.AddListener(ReadTopMember);
        btnDetailClanGold.onClick.AddListener(ShowWhatIsclanGold);
        btnDetailClanPoint.onClick.AddListener(ShowWhatIsclanPoint);
        btnShowListAskJoinClan.onClick.AddListener(GetListAskJoinClan);
        btnLeaveClan.onClick.AddListener(LeaveClan);
        btnRewardClan.onClick.AddListener(GetRewardClan);
        btnShowListSentAskJoinClan.onClick.AddListener(ListSentJoinClan);
        btnFeature.onClick.AddListener(ShowClanFeature);
        btnBossClan.onClick.AddListener(ClickBossClan);
        btnPvPClan.onClick.AddListener(ClickPvPClan);
        btnSearch.onClick.AddListener(Search);
        // One overloaded name is passed for both callbacks; the compiler picks the string or bool
        // overload by the delegate type each parameter expects.
        DungRequestBehaviour.mCheckDonateClan.Request(RequestCheckDonateClan, RequestCheckDonateClan);
        CheckClaimAccum();
        FBAvatarDownloader.Instance.DownloadAvatar(avatarUser, GAMESTATE.user_id);
        // Both branches open the my-clan tab; ButtonMyClan itself chooses the clan or no-clan
        // panel from clanId.
        if(GAMESTATE.memberInfo.clanId != 0)
        {
            ButtonMyClan();
        }
        else
        {
            ButtonMyClan();
        }
        
    }

    /// <summary>
    /// Switches to the clan list tab and shows random clans, taken from the cache when it is
    /// filled.
    /// </summary>
    public void ButtonClans()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (clanState == ClanState.Clans)
        {
            return;
        }
        clanState = ClanState.Clans;
        ControllerActiveObject(clanState);
        FetchRamdomClan();
    }

    /// <summary>
    /// Shows the my-clan panel filled from GAMESTATE when the member's clan id is not 0; otherwise
    /// only the no-clan panel is shown. It returns without refreshing when clanState already equals
    /// MyClan, so the values shown are those from the last switch into this tab.
    /// </summary>
    public void ButtonMyClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (clanState == ClanState.MyClan)
        {
            return;
        }
        clanState = ClanState.MyClan;
        ControllerActiveObject(clanState);
        if (GAMESTATE.memberInfo.clanId != 0)
        {
            myClan.SetActive(true);
            noClan.SetActive(false);
            clanName.text = GAMESTATE.clanInfo.name;
            leaderName.text = GAMESTATE.nameLeader;
            avatarDecorClan.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(GAMESTATE.clanInfo.avatar, GAMESTATE.clanInfo.avatarVip);
            avatarClanInfor.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(GAMESTATE.clanInfo.avatar, GAMESTATE.clanInfo.avatarVip);
            // A non-zero avatarVip turns on the shiny reflection on the info avatar only; the
            // decor avatar gets the same sprite but no effect toggle.
            if(GAMESTATE.clanInfo.avatarVip == 0)
            {
                avatarClanInfor.gameObject.GetComponent<_2dxFX_Shiny_Reflect>().enabled = false;
            }
            else
            {
                avatarClanInfor.gameObject.GetComponent<_2dxFX_Shiny_Reflect>().enabled = true;
            }
            clanRank.text = GAMESTATE.rankClan;
            // N0 formats with group separators and no decimals in the current culture; for
            // example, 1234567 shows as 1,234,567 in an English culture.
            clanPointInfor.text = GAMESTATE.clanInfo.clanPoint.ToString("N0");
            clanGoldInfor.text = GAMESTATE.clanInfo.clanGold.ToString("N0");
            memberInfor.text = GAMESTATE.clanInfo.memberCount + "/" + GAMESTATE.clanInfo.maxSize;
            levelRequireInfor.text = GAMESTATE.clanInfo.reqLevel.ToString();
            feeJoinInfor.text = GAMESTATE.clanInfo.joinFee.ToString("N0");
            descriptions.text = GAMESTATE.clanInfo.description;
            myClanGold.text = GAMESTATE.memberInfo.gold.ToString("N0");
            myClanPoint.text = GAMESTATE.memberInfo.point.ToString("N0");

            // Each label shows the cap minus the stored value for that slot, over the cap; for
            // example, contributeClanPoint[0] of 150 gives 450/600. The array needs at least five
            // entries.
            dailyQuestCP.text = (600 - GAMESTATE.contributeClanPoint[0]) + "/600";
            weeklyQuestCP.text = (4400 - GAMESTATE.contributeClanPoint[1]) + "/4400";
            tournamentQuestCP.text = (600 - GAMESTATE.contributeClanPoint[2]) + "/600";
            pvpCP.text = (1000 - GAMESTATE.contributeClanPoint[3]) + "/1000";
            bossWorldCP.text = (4000 - GAMESTATE.contributeClanPoint[4]) + "/4000";
            if (GAMESTATE.inFirst27Day)
            {
                btnDetailClanPoint.gameObject.SetActive(false);
            }
            // The notice marker appears on the first fill only, because the flag is cleared right
            // after.
            ojNotiClanPoint.SetActive(isShowNotiClanPoint);
            isShowNotiClanPoint = false;           
            // Leader-only features: expand and edit are toggled in the feature popup, and only the
            // leader sees the join request list button.
            if (GAMESTATE.idLeader == GAMESTATE.user_id)
            {
                popupClanFeature.InActiveExpand(true);
                popupClanFeature.InActiveEdit(true);
                btnShowListAskJoinClan.gameObject.SetActive(true);
            }
            else
            {
                popupClanFeature.InActiveExpand(false);
                popupClanFeature.InActiveEdit(false);
                btnShowListAskJoinClan.gameObject.SetActive(false);
            }
            // Asynchronous: checkReward and the sign-in label keep their earlier values until this
            // callback arrives, so a reward click before then uses the old status. A callback
            // value other than 0, 1 or 2 leaves the reward button and labels untouched.
            DungRequestBehaviour.mCheckAttend.Request((int callback) =>
            {               
                Debug.Log("Reward Clan" + callback);
                checkReward = callback;
                if (callback == 0)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                   
                    txtRewardClan.text = LocalizationManager.Instance.GetLocalizedValue("title_reward");
                    signInCP.text = "100/100";
                }
                else if (callback == 1)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                    
                    txtRewardClan.text = LocalizationManager.Instance.GetLocalizedValue("clan_txt11");
                    btnRewardClan.gameObject.GetComponent<Animator>().enabled = true;
                    signInCP.text = "0/100";
                }
                else if(callback == 2)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                    btnRewardClan.gameObject.GetComponent<Animator>().enabled = true;
                    txtRewardClan.text = LocalizationManager.Instance.GetLocalizedValue("clan_txt71");
                    signInCP.text = "0/100";
                }
            });
            // Opens the PvP popup at once when a match with an id exists and more than zero turns
            // remain.
            if (GAMESTATE.clanPvPMatch != null && !string.IsNullOrEmpty(GAMESTATE.clanPvPMatch.matchId) && GAMESTATE.turnPlayClanPvP >0)
            {
                popupPvPClan.Show(GAMESTATE.clanPvPMatch);
                popupPvPClan.gameObject.SetActive(true);
            }
            // Written on every fill of the my-clan panel, not only the first.
            PlayerPrefs.SetInt("FirstTimeOpenClan", 1);
        }
        else
        {                   
            myClan.SetActive(false);
            noClan.SetActive(true);
        }
    }

    /// <summary>
    /// Switching to search clears the query and hides the no-result marker.
    /// </summary>
    public void ButtonSearch()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (clanState == ClanState.Search)
        {
            return;
        }
        clanState = ClanState.Search;
        ControllerActiveObject(clanState);
        noReq.SetActive(false);
        nameSearch.text = string.Empty;
    }
   
    /// <summary>
    /// Activates at most one panel: index i is active when it equals the state's integer value
    /// minus one. A state whose value is 2 activates listObjectMain[1] and its button; a value of 0
    /// matches no index and hides them all. listBtnMain must be at least as long as listObjectMain.
    /// </summary>
    private void ControllerActiveObject(ClanState _clanState)
    {
        var count = listObjectMain.Count;
        for (int i = 0; i < count; i++)
        {
            if (i != (int)_clanState - 1)
            {
                listObjectMain[i].SetActive(false);
                listBtnMain[i].sprite = inActiveBtn;
            }
            else
            {
                listObjectMain[i].SetActive(true);
                listBtnMain[i].sprite = activeBtn;
            }
        }
    }
    /// <summary>
    /// OpenFeature and HideFeature toggle the feature panel and its notice marker in opposite
    /// directions.
    /// </summary>
    public void OpenFeature()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        notiFeature.SetActive(false);
        obFeature.SetActive(true);
    }
    public void HideFeature()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        notiFeature.SetActive(true);
        obFeature.SetActive(false);
    }
    public void ClickBossClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        DungRequestBehaviour.Instance.InitClanBoss();
    }
    /// <summary>
    /// Unlike the automatic open in ButtonMyClan, this passes GAMESTATE.clanPvPMatch without
    /// checking the match id or turns.
    /// </summary>
    public void ClickPvPClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Debug.Log(GAMESTATE.clanPvPMatch);
        popupPvPClan.Show(GAMESTATE.clanPvPMatch);
        popupPvPClan.gameObject.SetActive(true);
    }
    /// <summary>
    /// Reached from CallbackListSendClanPvPReq once the list arrives; ClickListClanPvPReq below is
    /// the same for received requests.
    /// </summary>
    public void ClickListSendClanPvPReq(List <ClanPvPReq> data)
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        popupShowListSendClanPvPReq.Show(data);
        popupShowListSendClanPvPReq.gameObject.SetActive(true);
    }
    public void ClickListClanPvPReq(List<ClanPvPReq> data)
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        popupListReqClanPvP.Show(data);
        popupListReqClanPvP.gameObject.SetActive(true);
    }
    /// <summary>
    /// Leadership is checked again here, as in ShowEditClan, so a click from a non-leader only
    /// plays the sound.
    /// </summary>
    public void ClickExPandClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (GAMESTATE.user_id == GAMESTATE.idLeader)
        {
            popupExpand.gameObject.SetActive(true);
            popupExpand.Show();
        }
    }
    #endregion
    #region SECTION: SHOW POPUP

    /// <summary>
    /// Used both for a fresh server reply and for the cached listTopClan.
    /// </summary>
    public void ShowTopClan(List<Clan.ClanInfo> listClanInfor)
    {
        popupTopClan.gameObject.SetActive(true);
        popupTopClan.Show(listClanInfor);
    }

    public void ShowCreatClan()
    {
        popupCreatClan.gameObject.SetActive(true);
        popupCreatClan.Show();
    }

    public void ShowEditClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if(GAMESTATE.user_id == GAMESTATE.idLeader)
        {
            popupEditClan.gameObject.SetActive(true);
            popupEditClan.Show();
        }
    }

    public void ShowReward()
    {
        popupReward.gameObject.SetActive(true);
        popupReward.Show();
    }
    /// <summary>
    /// The shop opens only after the market info request returns; the int callback stores the reset
    /// count before that.
    /// </summary>
    public void ShowShopClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        UIWating.Instance.Show();
        DungRequestBehaviour.mGetInforMarket.Request(CallBackClanShop, CallBackClanShop);
    }
    public void ShowDonate()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (isDonate)
        {
            popupDonate.gameObject.SetActive(true);
            popupDonate.Show();
        }
    }

    public void ShowClanPointReward()
    {
        popupClanPointReward.gameObject.SetActive(true);
        popupClanPointReward.Show();
    }

    public void ShowWhatIsclanPoint()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        popupWhatIsClanPoint.gameObject.SetActive(true);
        popupWhatIsClanPoint.Show();
    }

    public void ShowWhatIsclanGold()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        popupWhatIsClanGold.gameObject.SetActive(true);
        popupWhatIsClanGold.Show();
    }

    public void ShowClanFeature()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        popupClanFeature.gameObject.SetActive(true);
        popupClanFeature.Show();
    }

    /// <summary>
    /// Shows the message in the confirm dialog with no actions attached.
    /// </summary>
    public void ShowDetail(string message)
    {
        DialogConfirm.Instance.Show(message, null, null, string.Empty);
    }

    #endregion

    #region SECTION: REQUEST
    /// <summary>
    /// An empty query shows a prompt and sends nothing; a non-empty one raises the overlay and
    /// sends the name. Of the callbacks, RequestCreatClan is an empty handler, RequestCreatTopClan
    /// shows the received text, and RequestSearchClan gets the list.
    /// </summary>
    public void Search()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        string name = nameSearch.text;
        if (string.IsNullOrEmpty(name))
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("clan_txt118"), null, null, string.Empty);
        }
        else
        {
            UIWating.Instance.Show();
            DungRequestBehaviour.mSearchClan.Request(name, RequestCreatClan, RequestCreatTopClan, RequestSearchClan);
        }
    }
    /// <summary>
    /// The first click fetches; later clicks reuse listTopClan, so the list stays as first received
    /// until the scene is loaded again.
    /// </summary>
    public void ReadTopClan()
    {

        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (listTopClan.Count == 0)
        {
            UIWating.Instance.Show();
            DungRequestBehaviour.mReadTopClan.Request(RequestCreatClan, RequestCreatTopClan, RequestGetTopClan);
        }
        else
        {
            ShowTopClan(listTopClan);
        }
    }

    /// <summary>
    /// Builds a ClanInfo from the form values and sends it. Both outcomes go to
    /// RequestCreatClanNew, which reloads the clan data on success. CreatClan below does the same
    /// through the create request.
    /// </summary>
    public void EditClan(string name, string descripstion, int levelRequire, int feeJoin, int avatar, int typeAvatar)
    {
        UIWating.Instance.Show();
        Clan.ClanInfo _clanInfo = new Clan.ClanInfo();
        _clanInfo.description = descripstion;
        _clanInfo.name = name;
        _clanInfo.reqLevel = levelRequire;
        _clanInfo.joinFee = feeJoin;
        _clanInfo.avatar = avatar;
        _clanInfo.avatarVip = typeAvatar;
        DungRequestBehaviour.mEditClan.Request(_clanInfo, RequestCreatClanNew, RequestCreatClanNew);
    }

    public void CreatClan(string name, string descripstion, int levelRequire, int feeJoin, int avatar, int type)
    {
        UIWating.Instance.Show();
        Clan.ClanInfo _clanInfo = new Clan.ClanInfo();
        _clanInfo.description = descripstion;
        _clanInfo.name = name;
        _clanInfo.reqLevel = levelRequire;
        _clanInfo.joinFee = feeJoin;
        _clanInfo.avatar = avatar;
        _clanInfo.avatarVip = type;
        DungRequestBehaviour.mCreatClan.Request(_clanInfo, RequestCreatClanNew, RequestCreatClanNew);
    }

    /// <summary>
    /// Gold and level are read through DecodeData with 1 as the default and sent with the request.
    /// An empty reply leaves the cache empty, so the next switch to the tab requests again.
    /// </summary>
    public void FetchRamdomClan()
    {
        int gold = DecodeData.Get(GAMESTATE.GOLD, 1);
        int level = DecodeData.Get(GAMESTATE.LEVEL, 1);
        if (listClanFethRandom.Count == 0)
        {
            DungRequestBehaviour.mFetchRandomClan.Request(gold, level, RequestCreatClan, RequestCreatClan, RequesFethRandomClan);
        }
        else
        {
            RequesFethRandomClan(listClanFethRandom);
        }
    }

    /// <summary>
    /// Gold is checked first: with too little, the confirm dialog's action opens the in-app gold
    /// dialog, even for a player already in a clan. With enough gold, membership in a clan blocks
    /// the request with a message.
    /// </summary>
    public void JoinClan(int feeJoin, int clanId)
    {
        if (Singleton<GoldInapp>.Instance.CheckGold(feeJoin))
        {
            Debug.Log("join");
            if (GAMESTATE.memberInfo.clanId != 0)
            {
                DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("clan_txt119"), null, null, string.Empty);
                return;
            }
            UIWating.Instance.Show();
            DungRequestBehaviour.mAskJoinCLan.Request(feeJoin, clanId, RequestJoindClan, RequestJoindClan);
        }
        else
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () => DialogInapp.Instance.Show(0, true), null, string.Empty);
        }
    }

    /// <summary>
    /// showClan is set before the request so that RequestTopMemberOtherClan can pair the member
    /// list with the clan; a second call before the reply replaces it.
    /// </summary>
    public void ReadMemeberOtherClan(Clan.ClanInfo clan)
    {
        UIWating.Instance.Show();
        showClan = clan;
        DungRequestBehaviour.mReadTopMember.Request(RequestCreatClan, RequestTopMember, RequestTopMemberOtherClan, clan.clanId);
    }

    public void DonateClan(int gold)
    {
        UIWating.Instance.Show();
        DungRequestBehaviour.mDonateClan.Request(gold, RequestDonate, RequestDonate);
    }

    /// <summary>
    /// Three cases: a non-leader confirms and leaves; a leader alone (memberCount 1 or less)
    /// confirms and deletes the clan; a leader with other members only gets a message, and nothing
    /// is sent.
    /// </summary>
    public void LeaveClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Debug.Log("leave");
        if (GAMESTATE.user_id != GAMESTATE.idLeader)
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("clan_txt61"), SureLeaveClan, null, string.Empty);
        }
        else if (GAMESTATE.clanInfo.memberCount <= 1)
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("clan_txt61"), SureDeleteClan, null, string.Empty);
        }
        else
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("clan_txt63"), null, null, string.Empty);
        }
    }

    public void SureDeleteClan()
    {
        UIWating.Instance.Show();
        DungRequestBehaviour.mDeleteClan.Request(RequestLeaveClan, RequestLeaveClan);
    }

    public void SureLeaveClan()
    {
        UIWating.Instance.Show();
        DungRequestBehaviour.mLeaveClan.Request(RequestLeaveClan, RequestLeaveClan);
    }

    /// <summary>
    /// Hands leadership to the given user without raising the overlay; success reloads the clan
    /// data through RequestCommission, and the other callback is an empty handler.
    /// </summary>
    public void Commission(string idUserCommission)
    {
        DungRequestBehaviour.mRelinquishLeader.Request(idUserCommission, RequestCommission, RequestCreatClan);
    }

    /// <summary>
    /// With checkReward 1, a successful attendance claim adds 100 to both the member's and the
    /// clan's points locally, so 2,400 clan points show as 2,500. The reward button is hidden on
    /// either outcome. Values other than 0, 1 or 2 do nothing beyond the sound.
    /// </summary>
    public void GetRewardClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Debug.Log("Reward" + checkReward);
        if (checkReward == 0)
        {
            ShowClanPointReward();
        }
        else if (checkReward == 1)
        {
            UIWating.Instance.Show();
            DungRequestBehaviour.mAttendClan.Request((bool callback) =>
            {
                if (callback == true)
                {
                    UIWating.Instance.Hide(LocalizationManager.Instance.GetLocalizedValue("clan_txt60"), null, string.Empty);
                    GAMESTATE.memberInfo.point = GAMESTATE.memberInfo.point + 100;
                    GAMESTATE.clanInfo.clanPoint = GAMESTATE.clanInfo.clanPoint + 100;
                    UpdateClanPoint();
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    UIWating.Instance.Hide(LocalizationManager.Instance.GetLocalizedValue("res_stt02"), null, string.Empty);
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(false);
                }
            });
        }
        else if (checkReward == 2)
        {
            UIWating.Instance.Show();
            DungRequestBehaviour.mReadHistoryTopMember.Request(RequestCreatClan, RequestGetRewardClan, RequestGetRewardHistory);
        }
    }

    /// <summary>
    /// Both PvP list fetches share CallPvPClan for the text reply.
    /// </summary>
    public void FetchListSendClanPvPReq()
    {
        UIWating.Instance.Show();
        DungRequestBehaviour.mFetchSentClanPvP.Request(CallbackListSendClanPvPReq, CallPvPClan);
    }
    public void FetchListClanPvPReq()
    {
        UIWating.Instance.Show();
        DungRequestBehaviour.mFetchReceivedClanPvP.Request(CallbackListClanPvPReq, CallPvPClan);
    }

    /// <summary>
    /// Clan id 0 is sent here, while ReadMemeberOtherClan sends another clan's id; the two
    /// RequestTopMember arguments resolve to the string and list overloads by delegate type.
    /// </summary>
    public void ReadTopMember()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        UIWating.Instance.Show();
        DungRequestBehaviour.mReadTopMember.Request(RequestCreatClan, RequestTopMember, RequestTopMember, 0);
    }

    public void GetListAskJoinClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        UIWating.Instance.Show();
        DungRequestBehaviour.mFetchJoinClan.Request(RequestCreatClan, RequestListAskJoinClan, RequestFethJoinClan);
    }

    /// <summary>
    /// Both callbacks are empty handlers, so the outcome is not reported to the player here.
    /// </summary>
    public void ApproveJoinClan(string reqId, bool decide)
    {
        DungRequestBehaviour.mApproveJoinClan.Request(reqId, decide, RequestCreatClan, RequestCreatClan);
    }

    /// <summary>
    /// Passes the int overload of the same name as the callback.
    /// </summary>
    public void CheckClaimAccum()
    {
        DungRequestBehaviour.mCheckClaimAccum.Request(CheckClaimAccum);
    }
    public void ReloadScene()
    {
        DungRequestBehaviour.Instance.InitClan();
    }

    public void ListSentJoinClan()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        UIWating.Instance.Show();
        DungRequestBehaviour.mFethSentJoinClan.Request(RequestListSentJoinClan, RequestListSentJoinClan, RequestListSentJoinClan);
    }

    public void UpdateClanPoint()
    {
        clanPointInfor.text = GAMESTATE.clanInfo.clanPoint.ToString("N0");
        myClanPoint.text = GAMESTATE.memberInfo.point.ToString("N0");
    }
    /// <summary>
    /// The member's gold goes into both the panel label and the market label.
    /// </summary>
    public void UpdateClanGold()
    {
        myClanGold.text = GAMESTATE.memberInfo.gold.ToString("N0");
        clanGoldMarket.text = GAMESTATE.memberInfo.gold.ToString("N0");
    }
    #endregion

    /// <summary>
    /// Caps the typed level at half the player's level, using integer division: at level 25, an
    /// input of 20 becomes 12. Text that fails to parse gives 0, which never exceeds the cap, so it
    /// is left as typed.
    /// </summary>
    private void CheckLevelRequired(InputField _inputField)
    {
        int level = DecodeData.Get(GAMESTATE.LEVEL, 1);
        int levelInput;
        int.TryParse(_inputField.text, out levelInput);
        if (levelInput > level / 2)
        {
            _inputField.text = (level / 2).ToString();
        }
    }

    #region SECTION: REQUEST HANDLER

    void RequestListSentJoinClan(bool result)
    {
    }

    /// <summary>
    /// The string reply shows its text, the list reply opens the sent-requests popup, and the bool
    /// reply does nothing.
    /// </summary>
    void RequestListSentJoinClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }

    void RequestListSentJoinClan(List<Clan.JoinClanReq> result)
    {
        UIWating.Instance.Hide();
        popupSentListAskJoinClan.gameObject.SetActive(true);
        popupSentListAskJoinClan.Show(result);
    }

    /// <summary>
    /// On success this closes the top popup, logs analytics, hides the overlay and reloads the clan
    /// data through ReloadScene.
    /// </summary>
    void RequestCreatClanNew(bool result)
    {
        if (result)
        {
            BackAction();
            AnalysticManager.Instance.CreateClan();
            UIWating.Instance.Hide();
            ReloadScene();
        }
    }

    /// <summary>
    /// Shows the reply text, then closes the top popup.
    /// </summary>
    void RequestCreatClanNew(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
        BackAction();
    }

    /// <summary>
    /// Empty handlers, passed where a request needs a callback whose result is not used.
    /// </summary>
    void RequestCreatClan(bool result)
    {

    }

    void RequestCreatClan(string result)
    {
       
    }

    void RequestCreatTopClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }

    void RequestGetRewardClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }
    void RequestListAskJoinClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }

    void RequestSearchClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }

    /// <summary>
    /// A text reply from the donate check turns donate off in the feature popup but leaves isDonate
    /// as it was.
    /// </summary>
    void RequestCheckDonateClan(string result)
    {
        popupClanFeature.InActiveDonate(false);

    }

    /// <summary>
    /// false turns donate off in the feature popup and shows the donate contribution as full at
    /// 100/100; true shows 0/100.
    /// </summary>
    void RequestCheckDonateClan(bool result)
    {
        Debug.Log("CheckDonate" + result);
        isDonate = result; 
        if(result == false)
        {
            popupClanFeature.InActiveDonate(false);
            donateCP.text = "100/100";
        }
        else
        {
            donateCP.text = "0/100";
        }
    }

    /// <summary>
    /// Reload and analytics run in the overlay's hide callback, so they happen after the overlay
    /// closes.
    /// </summary>
    void RequestLeaveClan(bool result)
    {
        if (result)
        {
            UIWating.Instance.Hide(() =>
            {
                ReloadScene();
                AnalysticManager.Instance.LeaveClan();
            });
        }
    }

    /// <summary>
    /// Reloads the clan data on success without touching the overlay.
    /// </summary>
    void CallBackLeaveClan(bool result)
    {
        if (result)
        {
            ReloadScene();
        }
    }

    void RequestLeaveClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }

    void RequestFethJoinClan(bool result)
    {
    }

    void RequestFethJoinClan(int result)
    {
    }

    void RequestCommission(bool result)
    {
        if (result)
        {
            DungRequestBehaviour.Instance.InitClan();
        }
    }

    /// <summary>
    /// Success shows a sent message only; member and clan data are not changed here.
    /// </summary>
    void RequestJoindClan(bool result)
    {
        if (result)
        {
            UIWating.Instance.Hide(LocalizationManager.Instance.GetLocalizedValue("clan_txt64"), null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
        }
    }

    void RequestJoindClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }

    /// <summary>
    /// BackAction runs before the result check, so the top popup closes on both outcomes. On
    /// success, the clan gold label is redrawn from GAMESTATE as it stands, 100 is added to the
    /// member's points, and the donate check runs again to refresh isDonate and the labels.
    /// </summary>
    void RequestDonate(bool result)
    {
        BackAction();
        if (result)
        {
            UIWating.Instance.Hide(LocalizationManager.Instance.GetLocalizedValue("clan_txt60"), null);

            Debug.Log(GAMESTATE.clanInfo.clanPoint);
            clanGoldInfor.text = GAMESTATE.clanInfo.clanGold.ToString("N0");
            GAMESTATE.memberInfo.point = GAMESTATE.memberInfo.point + 100;
            Debug.Log(GAMESTATE.clanInfo.clanPoint);
            UpdateClanPoint();
            DungRequestBehaviour.mCheckDonateClan.Request(RequestCheckDonateClan, RequestCreatClan);
        }
    }

    void RequestDonate(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
        popupClanFeature.InActiveDonate(false);
    }

    /// <summary>
    /// A non-empty result clears the previous list before showing the new one; an empty result
    /// shows a message and keeps the earlier list on screen.
    /// </summary>
    void RequestSearchClan(List<Clan.ClanInfo> result)
    {
        Debug.Log("Count Search" + result.Count);
        if (result.Count > 0)
        {
            UIWating.Instance.Hide();
            ListClanSearch.ResetListClan();
            ListClanSearch.ShowList(result);
        }
        else
        {
            UIWating.Instance.Hide(LocalizationManager.Instance.GetLocalizedValue("clan_txt22"));
        }
    }

    /// <summary>
    /// Stores the reply so that later clicks on the top button skip the request.
    /// </summary>
    void RequestGetTopClan(List<Clan.ClanInfo> result)
    {

        UIWating.Instance.Hide();
        listTopClan = result;
        ShowTopClan(result);
    }

    void RequestGetTopClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }

    /// <summary>
    /// rank is not used for the own-clan leaderboard; RequestTopMemberOtherClan passes it on to the
    /// detail popup.
    /// </summary>
    void RequestTopMember(List<Clan.MemberInfo> result, string rank)
    {
        UIWating.Instance.Hide();
        Debug.Log("Total user" + result.Count);
        popupTopMember.gameObject.SetActive(true);
        popupTopMember.Show(result);
    }

    void RequestTopMemberOtherClan(List<Clan.MemberInfo> result, string rank)
    {
        UIWating.Instance.Hide();
        Debug.Log("Total user" + result.Count);
        popupTopMemberOtherClan.gameObject.SetActive(true);
        popupTopMemberOtherClan.ShowDetailClan(result, rank, showClan);
    }

    void RequestTopMember(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }

    void RequestFethJoinClan(List<Clan.JoinClanReq> result)
    {
        UIWating.Instance.Hide();
        popupListAskJoinClan.gameObject.SetActive(true);
        popupListAskJoinClan.Show(result);
    }

    /// <summary>
    /// Caches the reply in the same step, so later calls to FetchRamdomClan show this list without
    /// a request.
    /// </summary>
    void RequesFethRandomClan(List<Clan.ClanInfo> result)
    {
        listClanFethRandom = result;
        handleListFethClanRandom.ShowList(result);
    }
    /// <summary>
    /// Only the first entry is checked. When its UTC month equals the month from TimeFromToGoogle,
    /// the reward popup opens with it; otherwise, or when the list is empty, a message shows and
    /// the reward button animation stops.
    /// </summary>
    void RequestGetRewardHistory(List<Clan.MemberRewardHistory> result)
    {
        if (result.Count > 0)
        {
            DateTime date = ItemManager.ConvertTimestampToUTCtime(result[0].time);
            if (date.Month == TimeFromToGoogle.Instance.TimeGoogle().Month)
            {
                UIWating.Instance.Hide();
                popupReward.gameObject.SetActive(true);
                popupReward.Show(result[0]);
            }
            else
            {
                UIWating.Instance.Hide(LocalizationManager.Instance.GetLocalizedValue("clan_txt65"), null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
                btnRewardClan.gameObject.GetComponent<Animator>().enabled = false;
            }
        }
        else
        {
            UIWating.Instance.Hide(LocalizationManager.Instance.GetLocalizedValue("clan_txt65"), null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
            btnRewardClan.gameObject.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// -1 is stored as 0, so results of -1, 0 and 3 give 0, 0 and 3.
    /// </summary>
    void CheckClaimAccum(int result)
    {
        if (result == -1)
        {
            checkClaimAccum = 0;
        }
        else
        {
            checkClaimAccum = result;
        }
    }

    void CallPvPClan(string result)
    {
        UIWating.Instance.Hide(result, null, LocalizationManager.Instance.GetLocalizedValue("clan_txt120"));
    }
    void CallbackListSendClanPvPReq(List<ClanPvPReq> data)
    {
        UIWating.Instance.Hide();
        Debug.Log("List send" + data.Count);
        ClickListSendClanPvPReq(data);
    }
    void CallbackListClanPvPReq(List<ClanPvPReq> data)
    {
        UIWating.Instance.Hide();
          ClickListClanPvPReq(data);
    }

    void CallBackClanShop(string result)
    {
        UIWating.Instance.Hide(result);
    }

    /// <summary>
    /// The market reset count is stored before the shop opens, so the popup sees the new value; the
    /// popup opens in the overlay's hide callback.
    /// </summary>
    void CallBackClanShop(int result)
    {
        GAMESTATE.resetClanMarketRemain = result;
        UIWating.Instance.Hide(() =>
        {
            popupShop.gameObject.SetActive(true);
            popupShop.Show();
        });
    }
    #endregion
}
