/*
 * Runs the in-match side of a PvP game on top of the base GameManager, reacting to callbacks from
 * the PvPGameFlowHandler singleton. Start clears drop-ship counters, picks the local ship and its
 * skill, and broadcasts the static playerData; the chat, replay and short-chat calls also change
 * that object and fire GameDataChange again. OnGameFlowEvent is the central switch: disconnects
 * and timeouts show a confirm dialog and leave the room, StartGame begins play, and win or lose
 * updates difficulty, arena, quests and histories before showing results. Incoming player data is
 * routed into playerInGames slots by localPosIndex, and opponents' skill events are wired to
 * trapManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using DG.Tweening;
using UnityEngine.UI;
using Localization;

public class PvPGameManager : GameManager
{

    public GameObject vsAnimation;
    /// <summary>
    /// Optional waiting message; every use is null-checked, it is hidden when a match ends and
    /// toggled by the two ShowMsgWait methods.
    /// </summary>
    public GameObject waitFinishMsg;
    /// <summary>
    /// Used only in team mode, where each label gets "W", a newline and the team's wave, e.g. wave
    /// 7 shows as two lines "W" and "7".
    /// </summary>
    public Text waveTeamA;
    public Text waveTeamB;


    /// <summary>
    /// Local player's synced state. Every change in this class is followed by
    /// FireGameEvent(GameDataChange, playerData) so the flow handler can share it. Being static, it
    /// is one object for all instances and outlives the scene.
    /// </summary>
    public static PvPPlayerData playerData;

    /// <summary>
    /// 3 optponent and me
    /// </summary>
    public PVPPlayerInGame[] playerInGames;

    /// <summary>
    /// Set true only by the StartGame flow event and passed to every PVPPlayerInGame.SetData call,
    /// so slots filled before the start get false.
    /// </summary>
    protected bool isGameStarted;
    /// <summary>
    /// Copied from playerInGames.Length in Start, so the inspector array size picks the branches: 2
    /// takes the 1vs1 result path, 4 takes the four-player dialogs and waiting rooms.
    /// </summary>
    protected int maxPlayer;
    public TextMesh countDown;

    protected Coroutine mICountDown;

    [Header("PVP 4 Player Only")]
    public Transform leaderPlayerLayout;
    /// <summary>
    /// Indexed directly by the position OnChangeLeaderEvent receives, so it needs an entry for
    /// every position the controller can report.
    /// </summary>
    public Transform[] leaderPlayerLayoutPositions;

    /// <summary>
    /// The two countdown handlers share these flags: whichever countdown writes to the countDown
    /// text first makes the other one return early.
    /// </summary>
    protected bool isCountdownTick = false;
    protected bool isCountdownEndingTick = false;

    /// <summary>
    /// Fetched from the same GameObject in Awake and used on arena wins and losses to push the
    /// arena record.
    /// </summary>
    BraroTo.PushPvPArenaBehaviour mPushPvPArenaBehaviour;

    public override void Awake() {
        // Cached before base.Awake runs.
        mPushPvPArenaBehaviour = this.GetComponent<BraroTo.PushPvPArenaBehaviour>();

        base.Awake();
    }

    // Use this for initialization

    public override void Start()
    {
		// Zero every per-turn drop counter and the drop percentage so values from an earlier match
		// do not carry into this one.
		for (int i = 0; i < GAMESTATE.turnDropSpaceShip.Length; i++) {
			GAMESTATE.turnDropSpaceShip [i] = 0;
		}
		GAMESTATE.turnPercentDropSpaceShip = 0;
        maxPlayer = playerInGames.Length;
        // ownedShip is one-based and the skill lookup takes the zero-based index. For example,
        // pvpRandomShip 3 gives ownedShip 4 and GetSkillSpaceShip(3); without random ship, ship 1
        // and index 0 are used.
        if (ItemManager.IsPVPRandomShip())
        {
            playerData.ownedShip = ItemManager.pvpRandomShip + 1;
            playerData.shipSkill = RoomManager.GetSkillSpaceShip(playerData.ownedShip - 1);
        }
        else
        {
            playerData.ownedShip = 1;

            playerData.shipSkill = RoomManager.GetSkillSpaceShip(playerData.ownedShip - 1);
        }
        // Broadcast after the ship and skill are set so the shared data already holds them, then
        // switch to StartGame.
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
        state = State.StartGame;

        CheckAvaiableMini();
    }

    /// <summary>
    /// The opponent's OnSomePlayerDataChangeEvent reads chatAfterMacth and calls
    /// OpponentRegisterGoChat with the sender id, so this flag is what lets the other side see the
    /// request.
    /// </summary>
    public override void RegisterGoChat()
    {
        playerData.chatAfterMacth = true;
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
    }

    /// <summary>
    /// Read on the receiving side, where replayAfterMath triggers OpponentRegisterReplay.
    /// </summary>
    public override void RegisterReplay()
    {
        playerData.replayAfterMath = true;
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
    }

    /// <summary>
    /// The receiver shows a bubble only for a non-zero chatCode, so 0 means no message.
    /// </summary>
    public override void SendShortChat(int chatCode)
    {
        playerData.chatCode = chatCode;
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
    }

    /// <summary>
    /// Recounts from zero so repeated calls do not add up. It walks drone indices 1 through
    /// MAX_DRONE inclusive. In full-skill mode every index counts, so the result is MAX_DRONE;
    /// otherwise only indices whose GetMiniShip value is 1 count.
    /// </summary>
    protected void CheckAvaiableMini()
    {
        ItemManager.countAvaiableMini = 0;
        for (int i = 1; i <= SyncDataUtil.MAX_DRONE; ++i)
        { 
        	if (ItemManager.isPvpFullSkill)
        	{
            	ItemManager.countAvaiableMini++;
			}
			else if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
			{
				ItemManager.countAvaiableMini++;
			}
        }
    }

    /// <summary>
    /// In team mode a wave gap of at least 6 decides, e.g. leader wave 10 and player wave 4 gives
    /// true. In solo mode both matchTime values must also exceed 30, so with the same gap and a
    /// player matchTime of 20 it returns false.
    /// </summary>
    public override bool IsLoseSoFarCompareWithLeader(PvPPlayerData player, PvPPlayerData leader)
    {
        if (pvpTeam)
        {
            if (leader.wave - player.wave >= 6)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if ((leader.wave - player.wave >= 6) && (player.matchTime > 30) && (leader.matchTime > 30))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public override bool IsValidOpponentWinResult(PvPPlayerData winPlayer, PvPPlayerData localPlayer)
    {
        return true;
    }

    /// <summary>
    /// Picks the after-match step in priority order: replay, then go to chat, then arena return;
    /// when none applies, it only clears the stored OptId. The replay, chat and arena steps run
    /// after a delay through IDelayCallback.
    /// </summary>
    void CheckAutoNextAction()
    {
        InGameChatManager.Instance.HideControlButton();
        if (InGameChatManager.Instance.IsReplayAfterMatch())
        {
            StartCoroutine(IDelayCallback(5f, () =>
            {
                PvPGameConfig config = PvPGameFlowHandler.Instance.Config;
                // A password-protected 1vs1 room is validated with ValidateBeforePlay before
                // replaying; if validation fails, the player leaves the room for the PvP home
                // instead.
                if (!string.IsNullOrEmpty(config.password) && config.maxPlayer == 2)
                {
                    BraroTo.RequestMananger.ValidateBeforePlay((ok) => 
                    {
                        if (ok)
                        {
                            PvPGameFlowHandler.Instance.Replay();
                        }
                        else
                        {
                            LeaveRoomAndGoPvPHome();
                        }
                    });
                }
                else
                {
                    PvPGameFlowHandler.Instance.Replay();
                }
            }));
        }
        else if (InGameChatManager.Instance.IsGoChatAfterMatch())
        {
            StartCoroutine(IDelayCallback(4f, () =>
            {
                // The chat flag and the opponent's sender id are stored only after the room is
                // left, just before the chat scene loads, so that scene can read them.
                PvPGameFlowHandler.Instance.LeaveRoom(() =>
                {
                    ItemManager.fromChat = true;
                    PlayerPrefs.SetString("OptId", InGameChatManager.Instance.optChatSenderId);
                    WaitScene.Instance.LoadScene("EndlessChose");
                });
            }));
        }
        else if (ItemManager.pvpMode == PvPMode.PVPArena)
        {
            StartCoroutine(IDelayCallback(5f, () =>
            {
                PvPGameFlowHandler.Instance.LeaveRoom(() =>
                {
                    WaitScene.Instance.LoadScene("ArenaHome");
                });
            }));
        }
        else
        {
            // Clears any earlier chat partner id so it is not reused on the next visit.
            PlayerPrefs.SetString("OptId", string.Empty);
        }
    }

    /// <summary>
    /// Turns off full-skill mode and restores the skin when it was on, resets the random-ship
    /// choice, and drops arena mode back to None. Called before leaving on disconnect and timeout
    /// paths so the next match starts from the default mode.
    /// </summary>
    public static void CheckResetPVPMode()
    {
        if (ItemManager.isPvpFullSkill)
        {
            ItemManager.isPvpFullSkill = false;
   			ItemManager.EnableSkinSuperLeague();
        }
        ItemManager.CheckResetPVPRandomShip();

        if (ItemManager.pvpMode == PvPMode.PVPArena)
        {
            ItemManager.pvpMode = PvPMode.None;
        }
    }

    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        string msg = string.Empty;
        // Each case either shows a confirm dialog whose second callback leaves the room, or
        // updates results and UI in place.
        Debug.Log("OnGameFlowEvent: " + eventType);
        switch (eventType)
        {
            case PvPGameFlowEvent.Disconnected:
            case PvPGameFlowEvent.MatchEndedWhileInBackground:
                // Hides the local Player object so play stops behind the dialog.
                Player player = FindObjectOfType<Player>();

                if (player != null)
                    player.gameObject.SetActive(false);

                CheckResetPVPMode();
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.popup_disconnected), null, () =>
                {
                    // For 1vs1 clan matches the Home scene load starts before LeaveRoom, with an
                    // empty callback; other types load their scene only after the room is left.
                    if (PvPGameFlowHandler.Instance.Config.pvpType == PVPType.PvP1vs1Clan)
                    {
                        WaitScene.Instance.LoadScene("Home");
                        PvPGameFlowHandler.Instance.LeaveRoom(() =>
                        {
                        });
                    }
                    else
                    {
                        LeaveRoomAndGoPvPHome();
                    }
                });
                if (waitFinishMsg != null)
                {
                    waitFinishMsg.SetActive(false);
                }
                break;

            case PvPGameFlowEvent.StartGameFailed:
                msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_start_game_failed);
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(msg, null, () =>
                {
                    LeaveRoomAndGoPvPHome();
                });
                break;

            case PvPGameFlowEvent.StartGame:
                // Set before StartEndless so slots filled from here on are marked as started.
                isGameStarted = true;
                LevelManager.Instance.StartEndless();

                if (PvPGameFlowHandler.Instance.Config.pvpType == PVPType.PVP1vs1ClanTour)
                {
                    DungRequestBehaviour.mBeginClanTour.Request();
                }
                if (vsAnimation != null)
                {
                    vsAnimation.SetActive(true);
                }
                break;

            // Match count always rises; difficulty is adjusted only outside team mode, with a flag
            // telling it whether this is 1vs1.
            case PvPGameFlowEvent.LoseGame:
                Debug.LogError("LoseGame ---- ");
                PvPLevelGenerator.Instance.IncreaseMatchCount();

                if (!pvpTeam)
                {
                    PVPDifficultController.Instance.Lose(maxPlayer == 2);
                }
                if (maxPlayer == 2)
                {
                    // The 1vs1 path alone does arena bookkeeping, stores the PvPHistory, shows the
                    // result dialog and schedules the auto next action.
                    ItemManager.testReplay = true;
                    
                    if (ItemManager.pvpMode == PvPMode.PVPArena)
                    {
                        PVPArenaControler ac = new PVPArenaControler();
                        // The record is built and pushed before LoseArena runs, so it carries the
                        // heart and win counts read at that moment.
                        BraroTo.Data.PvPArenaRecord userData = GetArenaUserData(ac);
                        mPushPvPArenaBehaviour.Request(userData, null);
                        ac.LoseArena();
                        // A loss resets both the daily win counter and the consecutive-win
                        // achievement counter; the daily quest update uses the same arguments for
                        // a win and a loss.
                        DailyQuestManager.countPVPWin = 0;
                        //daily quest
                        AchivermentManager.timeWinPVPConsecutive = 0;
                        AchivermentManager.Instance.UpdateData();

                        DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 25);
                    }

                    SendPvPHistory(PvPGameFlowHandler.Instance.Config, false);
                    ShowLoseMulti();
                    CheckAutoNextAction();
                }
                // Four-player matches only show their own result dialog here; the user history
                // below is sent for every player count.
                if (maxPlayer == 4)
                {
                    ShowLose4Multi();
                }
                if (waitFinishMsg != null)
                {
                    waitFinishMsg.SetActive(false);
                }
                SendUserPvPHistory(false);
                break;

            case PvPGameFlowEvent.WinGame:
                // Mirrors LoseGame, with the win counters increased instead of reset.
                PvPLevelGenerator.Instance.IncreaseMatchCount();
                if (!pvpTeam)
                {
                    PVPDifficultController.Instance.Win(maxPlayer == 2);
                }
                if (maxPlayer == 2)
                {
                    ItemManager.testReplay = true;
                    if (ItemManager.pvpMode == PvPMode.PVPArena)
                    {
                        PVPArenaControler ac = new PVPArenaControler();
                        // As in the loss path, the record is read and pushed before WinArena
                        // applies this result.
                        BraroTo.Data.PvPArenaRecord userData = GetArenaUserData(ac);
                        mPushPvPArenaBehaviour.Request(userData, null);
                        ac.WinArena();
                        DailyQuestManager.countPVPWin++;
                        //daily quest
                        AchivermentManager.timeWinPVPConsecutive++;
                        AchivermentManager.Instance.UpdateData();

                        DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 25);
                    }

                    SendPvPHistory(PvPGameFlowHandler.Instance.Config, true);
                    ShowWinMulti();
                    CheckAutoNextAction();
                }
                if (maxPlayer == 4)
                {
                    ShowWin4Multi();
                }
                if (waitFinishMsg != null)
                {
                    waitFinishMsg.SetActive(false);
                }
                SendUserPvPHistory(true);
                break;
			// Picks the waiting room by player count and team mode; a count other than 2 or 4
			// loads nothing.
			case PvPGameFlowEvent.LoadingWaitingRoom:
				if (maxPlayer == 2)
				{
					WaitScene.Instance.LoadScene("RoomPVP2");
				}
				if (maxPlayer == 4)
				{
					if (pvpTeam)
					{
						WaitScene.Instance.LoadScene("RoomPvPTeam");
					}
					else
					{
						WaitScene.Instance.LoadScene("RoomPvP");
					}
				}
				break;
            // A player who came from chat first leaves the private channel: its info is cleared
            // and the default channels are unsubscribed.
            case PvPGameFlowEvent.WaitOptLoadingTimeOut:
                if (ItemManager.fromChat)
                {
                    ItemManager.pwmChannelInfo = null;
                    ChatHandler.Instance.UnsubscribeDefaultChannels();
                }

                PvPGameConfig config = PvPGameFlowHandler.Instance.Config;
                // Offers a quick match with another opponent only if the player can still cover
                // the bet in its currency and the match is neither 1vs1 clan nor arena. Declining
                // resets full-skill and random ship, then leaves.
                if (((config.betType == BetType.Gold && GoldInapp.Instance.CheckGold(config.bet)) || (config.betType == BetType.Crystal && GoldInapp.Instance.CheckCrystal(config.bet))) && config.pvpType != PVPType.PvP1vs1Clan && config.pvpType != PVPType.PVPArena)
                {
                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout_find);
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(msg, () => 
                    {
                        PvPGameFlowHandler.Instance.QuickPlayOther();
                    }, () =>
                    {
                        if (ItemManager.isPvpFullSkill)
                        {
                    		ItemManager.isPvpFullSkill = false;
                   			ItemManager.EnableSkinSuperLeague();
                        }
                        ItemManager.CheckResetPVPRandomShip();
                        LeaveRoomAndGoPvPHome();
                    });
                }
                else
                {
                    // Otherwise the mode is reset and a plain timeout message is shown. In 1vs1
                    // clan matches the missing opponent counts as a win: dataEndClanPvP is marked
                    // won and stored before ClanHome loads.
                    CheckResetPVPMode();

                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout);
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(msg, null, () =>
                    {
                        if (config.pvpType != PVPType.PvP1vs1Clan)
                        {
                            LeaveRoomAndGoPvPHome();
                        }
                        else
                        {
                            PvPGameFlowHandler.Instance.LeaveRoom(() =>
                            {
                                Debug.Log("load scene Home ++++++++++++++");
                                GAMESTATE.dataEndClanPvP.win = true;
                                DungRequestBehaviour.mStoreClanPvPHistory.Request(GAMESTATE.dataEndClanPvP);
                                WaitScene.Instance.LoadScene("ClanHome");
                            });
                        }
                    });
                }
                break;

            // The dialog's callback is empty, so the player stays in the current scene.
            case PvPGameFlowEvent.ReplayTimeOut:
                CheckResetPVPMode();
                msg = LocalizationManager.Instance.GetLocalizedValue("txt_replay_timeout");
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(msg, null, () =>
                {
                });
                break;
          
            case PvPGameFlowEvent.LoadGamePlayFaildCauseTimeOut:
                CheckResetPVPMode();
                msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_load_game_timeout);
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(msg, null, () =>
                {
                    LeaveRoomAndGoPvPHome();
                });
                break;
        }
    }

    /// <summary>
    /// Builds one history record for the local player and posts it. change is winPointEnd on a win
    /// and the negated losePointEnd on a loss, e.g. losePointEnd 15 gives -15.
    /// </summary>
    public void SendUserPvPHistory(bool win)
    {
        PvPGameFlowHandler flowHandler = PvPGameFlowHandler.Instance;
        PvPGameConfig config = flowHandler.Config;

        BraroTo.Data.PvPUserHistory userHistory = new BraroTo.Data.PvPUserHistory();
        userHistory.bet = config.bet;
        userHistory.betType = config.betType;
        userHistory.pvpId = flowHandler.PVPController.privateKey.ToString();
        userHistory.pvpType = config.pvpType;

		string str = string.Empty;
		// Fills str through the ref parameter with the stored or a generated user id.
		FiBPvPLeaderBoard.GetOrRandomUserId(ref str);

		userHistory.id = str;
        userHistory.name = PlayerPrefs.GetString("NameUser", "NoName");
        userHistory.playTime = flowHandler.TotalMatchTime;
        userHistory.win = win;
        userHistory.countryCode = PlayerPrefs.GetString("countryCode", "empty");
        userHistory.cp = PlayerPrefs.GetInt("CombatPower");
        // A player's best ship is read as the last entry of their unlockedShips array; opponents
        // use the same rule below.
        userHistory.bestSpaceShip = GAMESTATE.Us.h;
        userHistory.opIds = new List<string>();
        userHistory.opNames = new List<string>();
        userHistory.opCountryCode = new List<string>();
        userHistory.opBestSpaceShip = new List<int>();
        userHistory.opCp = new List<int>();

        if (win)
        {
            userHistory.change = RoomManager.winPointEnd;
        }
        else
        {
            userHistory.change = -RoomManager.losePointEnd;
        }

        // Opponents who disconnected are listed first, then the cached players from index 1, with
        // index 0 skipped.
        ArrayList disconnected = flowHandler.PVPController.DisconnectedPlayer;
        for (int i = 0; i < disconnected.Count; i++)
        {
            PvPPlayerData disconnectedPlayer = (PvPPlayerData)disconnected[i];
            userHistory.opIds.Add(disconnectedPlayer.id);
            userHistory.opNames.Add(disconnectedPlayer.name);
            userHistory.opCountryCode.Add(disconnectedPlayer.countryCode);
            userHistory.opCp.Add(disconnectedPlayer.cp);
            userHistory.opBestSpaceShip.Add(disconnectedPlayer.unlockedShips[disconnectedPlayer.unlockedShips.Length-1]);
        }

        PvPPlayerData[] playerDatas = flowHandler.PVPController.CachedPlayerDatas;
        for (int i = 1; i < playerDatas.Length; i++)
        {
            if (playerDatas[i] != null)
            {
                userHistory.opIds.Add(playerDatas[i].id);
                userHistory.opNames.Add(playerDatas[i].name);
                userHistory.opCountryCode.Add(playerDatas[i].countryCode);
                userHistory.opCp.Add(playerDatas[i].cp);
                // A cached player whose unlockedShips is null adds no best-ship entry, so
                // opBestSpaceShip can have fewer items than opIds.
                if (playerDatas[i].unlockedShips != null)
                {
                    userHistory.opBestSpaceShip.Add(playerDatas[i].unlockedShips[playerDatas[i].unlockedShips.Length-1]);
                }
            }
        }
        DungRequestBehaviour.mPushUserPvPHistory.Request(userHistory);
    }

    /// <summary>
    /// Only 2-player matches record an opponent id, taken from cached slot 1; otherwise, or when
    /// that slot is null, the id is an empty string.
    /// </summary>
    public void SendPvPHistory(PvPGameConfig config, bool win)
    {
        PvPGameFlowHandler flowHandler = PvPGameFlowHandler.Instance;

        string opt = string.Empty;

        if (config.maxPlayer == 2)
        {
            PvPPlayerData[] playerDatas = flowHandler.PVPController.CachedPlayerDatas;
            opt = (playerDatas[1] == null) ? string.Empty : playerDatas[1].id;
        }

        BraroTo.Data.PvPHistory pvpHistory = BraroTo.Data.PvPHistory.Parse(opt, config.betType, config.bet, win);
        BraroTo.RequestMananger.Instance.StorePvPHistoryBehaviour.Request(pvpHistory, null);
    }

    /// <summary>
    /// The record's lose field takes the controller's remaining hearts and its win field the total
    /// wins, plus identity fields from prefs and GAMESTATE.
    /// </summary>
    private BraroTo.Data.PvPArenaRecord GetArenaUserData(PVPArenaControler ac)
    {
        BraroTo.Data.PvPArenaRecord userData = new BraroTo.Data.PvPArenaRecord();
        userData.countryCode = FlagManager.Instance.GetMyContryCode();
		string str = string.Empty;
		FiBPvPLeaderBoard.GetOrRandomUserId(ref str);

		userData.id = str;
        userData.lose = ac.GetRemainHeart();
        userData.win = ac.GetTotalWin();
        userData.nickname = PlayerPrefs.GetString("NameUser", "NoName");
        userData.userId = GAMESTATE.user_id;

        return userData;
    }

    /// <summary>
    /// WaitForSeconds follows scaled time, so a time scale of 0 holds the callback until time runs
    /// again.
    /// </summary>
    private IEnumerator IDelayCallback(float delay, Action callback)
    {
        yield return new WaitForSeconds(delay);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// After leaving the room, a known config decides the PvP home through UIGameplay.LoadPvPHome;
    /// without a config, arena mode goes to ArenaHome and anything else to the endless selection
    /// scene.
    /// </summary>
    protected void LeaveRoomAndGoPvPHome()
    {
        Debug.LogError("LeaveRoomAndGoPvPHome");
        Debug.LogError("ItemManager.pvpMode " + ItemManager.pvpMode);
        PvPGameFlowHandler.Instance.LeaveRoom(() =>
        {
          if(PvPGameFlowHandler.Instance.Config != null)
            UIGameplay.LoadPvPHome(PvPGameFlowHandler.Instance.Config);
          else      
          if (ItemManager.pvpMode == PvPMode.PVPArena)
            {
                WaitScene.Instance.LoadScene("ArenaHome");
            }
            else
            {
                WaitScene.Instance.LoadScene("EndLessChose");
            }
        });
    }

    public override void OnCountDownTickEvent(string remainTimeInSeconds)
    {
        // An empty value releases the countdown claim and writes the empty text.
        if (string.IsNullOrEmpty(remainTimeInSeconds))
        {
            isCountdownTick = false;
            countDown.text = remainTimeInSeconds;
            return;
        }

        // Ignored while the ending-match countdown owns the text.
        if (isCountdownEndingTick)
        {
            return;
        }

        isCountdownTick = true;

        countDown.text = remainTimeInSeconds;
    }

    /// <summary>
    /// Only forwards the remaining time to TimeController; it does not touch the shared countdown
    /// text.
    /// </summary>
    public override void OnCountDownEndMatchTickEvent(string remainTimeInSeconds) {
        TimeController.Instance.UpdatePvPRemainTime(remainTimeInSeconds);
    }

    public override void OnCountDownEndingMatchTickEvent(string remainTimeInSeconds)
    {
        // Ignored while the start countdown owns the text; otherwise this countdown claims it.
        if (isCountdownTick)
        {
            return;
        }

        isCountdownEndingTick = true;

        countDown.text = remainTimeInSeconds;
        Debug.Log("OnCountDownEndingMatchTickEvent ....");
    }


    public void SetDataForPlayerPos()
    {
        
    }

    public void SetAllDisconnectStatus()
    {

    }

    /// <summary>
    /// Show Score, Chat bubble
    /// </summary>
    /// <param name="listPlayerDatas"></param>
    public override void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace, ArrayList disconnectedPlayers = null)
    {
        // Disconnected players are applied first with null data, which empties their slots, and
        // current data is applied after. Every player lands in playerInGames[localPosIndex], so
        // each index must be within the array.
        if (pvpTeam)
        {
            //left log
            if (disconnectedPlayers != null && disconnectedPlayers.Count > 0)
            {
                for (int j = 0; j < disconnectedPlayers.Count; j++)
                {
                    PvPPlayerData data = (PvPPlayerData)disconnectedPlayers[j];
                    playerInGames[data.localPosIndex].SetData(null, isGameStarted, data.localPosIndex); 
                }
            }

            for (int i = 0; i < listPlayerDatas.Length; ++i)
            {
                if (listPlayerDatas[i] != null)
                {
                    playerInGames[listPlayerDatas[i].localPosIndex].SetData(listPlayerDatas[i], isGameStarted, listPlayerDatas[i].localPosIndex);
                    // In team mode, opponent skill hooks go only to slots other than 0 and 1.
                    if ((listPlayerDatas[i].localPosIndex != 0) && (listPlayerDatas[i].localPosIndex != 1))
                    {
                        playerInGames[listPlayerDatas[i].localPosIndex].OpponentPVPSkinStartEvent = OpponentPVPSkinStartEvent;
                        playerInGames[listPlayerDatas[i].localPosIndex].OpponentPVPSkinEndEvent = OpponentPVPSkinEndEvent;
                        playerInGames[listPlayerDatas[i].localPosIndex].OpponentPVPSuperWingStartEvent = OpponentPVPSuperWingEventStart;
                    }    
                }
            }

            // This cast requires the controller to be a PVPTeamGameFlowHandler whenever pvpTeam is
            // set; any other type throws InvalidCastException.
            PVPTeamGameFlowHandler teamFlow = (PVPTeamGameFlowHandler)PvPGameFlowHandler.Instance.PVPController;

            int waveA = teamFlow.GetMyTeamAWave();
            int waveB = teamFlow.GetTeamOptWave();
            waveTeamA.text = "W\n" + waveA;
            waveTeamB.text = "W\n" + waveB;
        }
        else
        {
            //left log
            if (disconnectedPlayers != null && disconnectedPlayers.Count > 0)
            {
                for (int j = 0; j < disconnectedPlayers.Count; j++)
                {
                    PvPPlayerData data = (PvPPlayerData)disconnectedPlayers[j];
                    playerInGames[data.localPosIndex].SetData(null, isGameStarted, data.localPosIndex);
                }
            }

            for (int i = 0; i < listPlayerDatas.Length; ++i)
            {
                if (listPlayerDatas[i] != null)
                {
                    playerInGames[listPlayerDatas[i].localPosIndex].SetData(listPlayerDatas[i], isGameStarted, listPlayerDatas[i].localPosIndex);
                    // In solo mode, opponents get the skill hooks and have their chat and replay
                    // flags and short chat forwarded to InGameChatManager; for the local player
                    // only the short-chat bubble is shown.
                    if (!listPlayerDatas[i].isLocalPlayer)
                    {
                        playerInGames[listPlayerDatas[i].localPosIndex].OpponentPVPSkinStartEvent = OpponentPVPSkinStartEvent;
                        playerInGames[listPlayerDatas[i].localPosIndex].OpponentPVPSkinEndEvent = OpponentPVPSkinEndEvent;
                        playerInGames[listPlayerDatas[i].localPosIndex].OpponentPVPSuperWingStartEvent = OpponentPVPSuperWingEventStart;
                        if (listPlayerDatas[i].chatAfterMacth)
                        {
                            InGameChatManager.Instance.OpponentRegisterGoChat(listPlayerDatas[i].chatSenderID);
                        }
                        if (listPlayerDatas[i].replayAfterMath)
                        {
                            InGameChatManager.Instance.OpponentRegisterReplay();
                        }
                        if (listPlayerDatas[i].chatCode != 0)
                        {
                            InGameChatManager.Instance.ShowOptShortChat(listPlayerDatas[i].chatCode);
                        }
                    }
                    else if (listPlayerDatas[i].chatCode != 0)
                    {
                        InGameChatManager.Instance.ShowMyShortChat(listPlayerDatas[i].chatCode);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns on trapManager's effect for the opponent's ship and shows the skill notice on that
    /// player's slot.
    /// </summary>
    public void OpponentPVPSkinStartEvent(int playerPosIndex, int ship)
    {
        Debug.LogError("OpponentPVPSkin Start "+ ship);
        trapManager.ActiveSkillShip(ship);
        playerInGames[playerPosIndex].notiSkill.SetActive(true);
    }

    public void OpponentPVPSkinEndEvent(int ship)
    {
        Debug.LogError("OpponentPVPSkin Stop");
        // Stops every active ship skill, whatever ship id is passed.
        trapManager.StopAllSkillShip();
    }

    public void OpponentPVPSuperWingEventStart(int playerPosIndex)
    {
        trapManager.ActiveShield();
        playerInGames[playerPosIndex].notiSkill.SetActive(true);
    }

    /// <summary>
    /// Ranks by higher wave, then longer waveTime, then shorter matchTime. For example, both at
    /// wave 5 with waveTime 12 and matchTimes 90 and 100 puts the first higher; identical results
    /// return false.
    /// </summary>
    public override bool IsFirstHigherSecondResult(PvPPlayerData first, PvPPlayerData second)
    {
        //wave
        //waveTime
        //matchTime
        if ((first.wave > second.wave) || (first.wave == second.wave && first.waveTime > second.waveTime)
            || (first.wave == second.wave && first.waveTime == second.waveTime && first.matchTime < second.matchTime))
        {
            return true;
        }
        return false;
    }

    public override void OnChangeLeaderEvent(int positionIndex)
    {
        if (leaderPlayerLayout != null)
        {
            // Moves the leader marker to the preset transform for that position.
            leaderPlayerLayout.position = leaderPlayerLayoutPositions[positionIndex].position;
        }

    }
    #region ISystemManager contract for players' events

    /// <summary>
    /// The sign of betAmount picks the ledger source: above 0 is collect, 0 or below is spend, and
    /// the amount is passed on unchanged. 1vs1 clan matches use the PvPClan sources, e.g. -100 gold
    /// outside clan becomes UpdateGold(-100, SpendGold.PvP).
    /// </summary>
    public override void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
        PvPGameConfig config = PvPGameFlowHandler.Instance.Config;

        if (config.pvpType != PVPType.PvP1vs1Clan)
        {
            BPDebug.LogMessage("OnSubOrAddBetEvent: betAmount =" + betAmount + "BetType = " + type, false);
            if (type == BetType.Crystal)
            {
                if (betAmount > 0)
                {
                    GoldInapp.Instance.UpdateCrystal(betAmount, CollectCrystal.PvP);
                }
                else
                {
                    GoldInapp.Instance.UpdateCrystal(betAmount, SpendCrystal.PvP);
                }
            }
            else
            {
                if (betAmount > 0)
                {
                    GoldInapp.Instance.UpdateGold(betAmount, CollectGold.PvP);
                }
                else
                {
                    GoldInapp.Instance.UpdateGold(betAmount, SpendGold.PvP);
                }
            }
        }
        else
        {
            if (type == BetType.Crystal)
            {
                if (betAmount > 0)
                {
                    GoldInapp.Instance.UpdateCrystal(betAmount, CollectCrystal.PvPClan);
                }
                else
                {
                    GoldInapp.Instance.UpdateCrystal(betAmount, SpendCrystal.PvPClan);
                }
            }
            else
            {
                if (betAmount > 0)
                {
                    GoldInapp.Instance.UpdateGold(betAmount, CollectGold.PvPClan);
                }
                else
                {
                    GoldInapp.Instance.UpdateGold(betAmount, SpendGold.PvPClan);
                }
            }
        }
    }

    /// <summary>
    /// Both wait-message methods only toggle the same optional waitFinishMsg object.
    /// </summary>
    public override void ShowMsgWaitOptPlaying(bool active)
    {
        if (waitFinishMsg != null)
        {
            waitFinishMsg.SetActive(active);
        }
    }

    public override void ShowMsgWaitWhileCountdownResult(bool active)
    {
        if (waitFinishMsg != null)
        {
            waitFinishMsg.SetActive(active);
        }
    }

    /// <summary>
    /// Skipped in arena mode or without a result dialog. Each tick rewrites the replay label with
    /// the remaining seconds, and when it reaches 0 the dialog's ReplayTimeOut runs.
    /// </summary>
    public override void OnReplayDelayCountdownTick(int remainSecond)
    {
        MultiDialogWinLose multiDialog = FindObjectOfType<MultiDialogWinLose>();
        if (multiDialog != null && ItemManager.pvpMode != PvPMode.PVPArena)
        {
            if (multiDialog.replay != null)
            {
                string localizeKeyWithVar = LocalizationManager.Instance.GetLocalizedValue("txt_replay_available_x", remainSecond);
                multiDialog.replay.text = localizeKeyWithVar;
            }
            if (remainSecond == 0)
            {
                multiDialog.ReplayTimeOut();
            }
        }
    }

    /// <summary>
    /// Ends the replay option first, then shows a left-room label: the one-player text for 2-player
    /// matches, the all-players text otherwise.
    /// </summary>
    public override void OnLastOptHasLeaveRoom()
    {
        MultiDialogWinLose multiDialog = FindObjectOfType<MultiDialogWinLose>();
        if (multiDialog != null && ItemManager.pvpMode != PvPMode.PVPArena)
        {
            if (multiDialog.replay != null)
            {
                multiDialog.ReplayTimeOut();

                string localizeKey = string.Empty;
                if (PvPGameFlowHandler.Instance.PVPController.Config.maxPlayer == 2)
                {
                   localizeKey = LocalizationManager.Instance.GetLocalizedValue("pvp_one_player_left_room");
                }
                else
                {
                   localizeKey = LocalizationManager.Instance.GetLocalizedValue("pvp_all_player_left_room");
                }
                multiDialog.replay.text = localizeKey;
                multiDialog.replay.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region pvp flow manager contract

    public override PvPPlayerData InitLocalPlayerData()
    {
        Debug.LogError("InitLocalPlayerData ingame");
        PvPGameConfig config = PvPGameFlowHandler.Instance.Config;
        // Team mode is true for PvP2vs2 and PvP2vs2Super; the non-short-circuit | evaluates both
        // tests but gives the same result as ||.
        return RoomManager.CreatePlayerData(config.maxPlayer, config.pvpType == PVPType.PvP2vs2 | config.pvpType == PVPType.PvP2vs2Super);
    }

    /// <summary>
    /// Forwards the replay request count to the result dialog when one is in the scene; with none,
    /// the count is dropped.
    /// </summary>
    public override void OnReplayRequest(int count)
    {
        MultiDialogWinLose multiDialog = FindObjectOfType<MultiDialogWinLose>();
        if (multiDialog != null)
        {
            multiDialog.ShowRejoindCount(count);
        }
    }

    #endregion
}
