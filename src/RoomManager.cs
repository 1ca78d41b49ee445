/*
 * Drives the PvP waiting room, from entering it until the game scene loads. Start sets up the
 * waiting text, the room-code panel and its timeout, then fires LoadRoomCompleted. The overridden
 * room callbacks then update the player slots, stakes and point preview as player data arrives.
 * Once every slot is filled, the leave buttons are hidden and the bet panels are shown;
 * StartLoadingGameScene then picks the loading scene by room size and mode. Static helpers build
 * the local player's data and map combat power to a league range; several static fields carry
 * results for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RoomManager : PvPRoomMonoBehaviour
{
	/// <summary>
	/// Optional; ShowRandomShip and OnDelayCountdownTick do nothing with it when it is null.
	/// </summary>
	public RandomShip randomShip;
	/// <summary>
	/// Points gained or lost by the local player for this match, as computed by UpdateWinLosePoint
	/// and shown on the win and lose labels.
	/// </summary>
	public static int winPointEnd;
	public static int losePointEnd;
	/// <summary>
	/// Set true by ShowLeaveButton and false by HideLeaveButton, so it mirrors whether the leave
	/// buttons are visible.
	/// </summary>
	public static bool isCanLeaveRoom;
	/// <summary>
	/// Difficulty adjustments taken from PVPDifficultController from the opponents' win points in
	/// 2-player and free-for-all rooms; team rooms leave them unchanged.
	/// </summary>
	public static float impactHPOnWinPercentage;
	public static float impactAdditionShipCooldown;

	/// <summary>
	/// One slot per seat; Awake takes the room size from this array's length.
	/// </summary>
	public PvPPlayerProfile[] playerProfiles;

	public GameObject waitingOptText;
	public GameObject waitingFriendText;

	/// <summary>
	/// Reassigned in Start to the Text on waitingOptText, or on waitingFriendText for password
	/// rooms.
	/// </summary>
	public Text waitingStatus;
	public GameObject roomCodeUIGroup;
	public GameObject noRoomCodeUIGroup;
	public GameObject btnLeaveWithCode;

	public Text roomCode;
    /// <summary>
    /// Wait limit for a room with a code before OnCountDownTimeOut leaves the room.
    /// </summary>
    public static int WAIT_JOIN_WITH_CODE_MINUTES = 5;

	public Text winPoint;
	public Text losePoint;
	public Text champions;
	public Image imgLeagueIcon1;
	public Image imgLeagueIcon2;
	/// <summary>
	/// Indexed with cpRange - 1 in UpdateChampions, so it needs one sprite per league range.
	/// </summary>
	public Sprite[] sprLeague;

	public Button Invite;
	public bool isClanTour;

	#region local variables
	protected PVPPointCalculator mPVPPointCalculator;
	protected int maxPlayer;

	public Text betAmount;
	public ImageChange betIcon;
	protected Vector3 initBetPos = Vector3.zero;

	public Text winAmount;
	public GameObject winAmoutObj;
	public ImageChange winIcon;

	public GameObject leaveButton;
	public GameObject leaveButton2;
	public GameObject betAmoutObj;
	/// <summary>
	/// Set by the 2-player UpdateWinLosePoint and later handed to the point calculator when the
	/// game scene starts.
	/// </summary>
	public static string opponentId;
	#endregion

	public Text countDownText;
	public Text countDownStartGameText;
	public GameObject countDownStartGameEffect;

	public bool isPvPTeam = false;

	private void Awake()
	{
		mPVPPointCalculator = new PVPPointCalculator();
		// The room size comes from how many profile slots the scene has, e.g. 2 or 4;
		// UpdatePlayerListUI and the scene choice branch on it.
		maxPlayer = playerProfiles.Length;

		if (betIcon != null)
		{
			initBetPos = betIcon.transform.position;
		}
	}

	void Start()
	{
		// Stays false until the start countdown reaches 3 in random-ship mode.
		ItemManager.enableShowRandomShip = false;
		if (countDownStartGameEffect != null)
		{
			countDownStartGameEffect.SetActive(false);
		}
		if (countDownStartGameText != null)
		{
			countDownStartGameText.gameObject.SetActive(false);
		}
		ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.HideFloatAds();
		ShowLeaveButton();
		PvPGameFlowHandler flowHandler = TSingleton<PvPGameFlowHandler>.Instance;
		// Tells the flow handler the room scene is ready; the waiting text and password panel
		// below are set up only after this event is fired.
		flowHandler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted);

		waitingStatus = waitingOptText.GetComponent<Text>();
		if (noRoomCodeUIGroup != null && roomCodeUIGroup != null)
		{
			// An empty password means a public match: the plain waiting text is used and no room
			// code or timeout is shown.
			if (string.IsNullOrEmpty(flowHandler.Config.password))
			{
				noRoomCodeUIGroup.SetActive(true);
				roomCodeUIGroup.SetActive(false);				
			}
			else
			{
				waitingStatus = waitingFriendText.GetComponent<Text>();
                roomCodeUIGroup.SetActive(true);
				noRoomCodeUIGroup.SetActive(false);
				roomCode.text = flowHandler.Config.password;

				if (Invite != null)
				{
					Invite.onClick.AddListener(delegate
					{
						InviteFr();
                    });
                }

                // Password rooms get a countdown, passed WAIT_JOIN_WITH_CODE_MINUTES between two
                // zeros; each tick goes to OnCountdownTick and expiry goes to OnCountDownTimeOut,
                // which leaves the room.
                var countdown = CountDownClock.CreateClockInstance (false);
				countdown.StartCountdown (0, WAIT_JOIN_WITH_CODE_MINUTES, 0, OnCountdownTick, OnCountDownTimeOut);
			}
		}

		var messageKey = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("pvp_wait_opponent");
		waitingStatus.text = messageKey;

		// A replay wait replaces the generic text; with exactly two cached players it names entry
		// 1 in white, otherwise it shows a generic replay message.
		if (flowHandler.PVPController.IsReplayWating)
		{
			if (flowHandler.PVPController.CachedPlayerDatas.Length == 2)
			{
				messageKey = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("txt_waiting_x_name", string.Format("<color=#ffffff>{0}</color>", flowHandler.PVPController.CachedPlayerDatas [1].name));
				waitingStatus.text = messageKey;
			}
			else
			{
				messageKey = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("txt_waiting_replay_player");
				waitingStatus.text = messageKey;
			}
		}

		// Shows the league for the local player's own total combat power.
		UpdateChampions((int)CalcCPRange());
	}

	public override void OnLastReplayPlayerQuit(int countDownSeconds)
	{
		var messageKey = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("txt_opt_quit");
		// The remaining seconds are appended straight after the localized text.
		waitingStatus.text = messageKey + countDownSeconds;
	}

	public override void OnPublishRoomToFindOtherPlayer()
	{
		var messageKey = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("txt_replay_find_other");
		waitingStatus.text = messageKey;
	}

	public void OnCountdownTick(string time)
	{
		countDownText.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.pvp_time_wait, time);
	}

	void InviteFr()
	{
        Share.Instance.ShareScreenshotWithText("Room Code: " + roomCode.text);
    }

	public void OnCountDownTimeOut()
	{
		PvPGameFlowHandler flowHandler = TSingleton<PvPGameFlowHandler>.Instance;
		// Leaving is asynchronous; the scene load runs in the callback once the room has been
		// left, going to PvP home when a config exists and otherwise to the "EndLessChose" scene.
		flowHandler.LeaveRoom(()=> {
			if (TSingleton<PvPGameFlowHandler>.Instance.Config != null) {
				UIGameplay.LoadPvPHome (TSingleton<PvPGameFlowHandler>.Instance.Config);
			} else {
				WaitScene.Instance.LoadScene ("EndLessChose");
			}
		});
    }

    /// <summary>
    /// Maps the random ship index to a league range: 0 to 2 give Range_1, 3 and 4 Range_2, 5 and 6
    /// Range_3, 7 and 8 Range_4, and any other value, including 9 or a negative, Range_5.
    /// </summary>
    private CPRange RandomShipToCPRange(int pvpRandomShip)
	{
		if (pvpRandomShip == 0 || pvpRandomShip == 1 || pvpRandomShip == 2)
		{
			return CPRange.Range_1;
		}
		else if (pvpRandomShip == 3 || pvpRandomShip == 4)
		{
			return CPRange.Range_2;
		}
		else if (pvpRandomShip == 5 || pvpRandomShip == 6)
		{
			return CPRange.Range_3;
		}
		else if (pvpRandomShip == 7 || pvpRandomShip == 8)
		{
			return CPRange.Range_4;
		}
		else
		{
			return CPRange.Range_5;
		}
	}

	#region PvPRoomMonoBehaviour

	/// <summary>
	/// Builds the level and returns it as JSON; OnReceivedSyncLevelDataEvent parses such a string
	/// back into the same generator.
	/// </summary>
	public override string CreateLevelData()
	{
		BPDebug.LogMessage("CreateLevelData...");
		string json = string.Empty;
		// The default range comes from own combat power; team mode overrides it with the room's
		// average CP, and otherwise random-ship mode overrides it with the drawn ship, e.g. ship 4
		// gives Range_2.
		CPRange cpRange = CalcCPRange();
		if (isPvPTeam)
		{
			cpRange = CalcCPRange(TSingleton<PvPGameFlowHandler>.Instance.PVPController.AverageCP());
		}
		else if (TSingleton<PVPRandomModeController>.Instance.IsRandomShipOpening())
		{	
			cpRange = RandomShipToCPRange(ItemManager.pvpRandomShip);
		}
		TSingleton<PvPLevelGenerator>.Instance.CreateLevelData(cpRange);
		json = TSingleton<PvPLevelGenerator>.Instance.ToJsonString();
		return json;
	}

	/// <summary>
	/// A positive amount is credited as a PvP collection and zero or a negative amount is booked as
	/// a PvP spend; crystal bets go to the crystal balance and any other bet type to gold.
	/// </summary>
	public override void OnSubOrAddBetEvent(int betAmount, BetType type)
	{
		BPDebug.LogMessage("OnSubOrAddBetEvent: betAmount =" + betAmount + "BetType = " + type.ToString());
		if (type == BetType.Crystal) {
			if (betAmount > 0) {
				GoldInapp.Instance.UpdateCrystal(betAmount, CollectCrystal.PvP);
			} else {
				GoldInapp.Instance.UpdateCrystal(betAmount, SpendCrystal.PvP);
			}
		} else {
			if (betAmount > 0) {
				GoldInapp.Instance.UpdateGold(betAmount, CollectGold.PvP);
			} else {
				GoldInapp.Instance.UpdateGold (betAmount, SpendGold.PvP);
			}
		}
	}

	public override void OnReceivedSyncLevelDataEvent(string jsonLevelData)
	{
		BPDebug.LogMessage("OnReceivedSyncLevelDataEvent...");
		TSingleton<PvPLevelGenerator>.Instance.ParseLevelData(jsonLevelData);
	}

	/// <summary>
	/// Called handle all Game flow event.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
	{
		PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
		string message = string.Empty;
		BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString());
		switch (eventType)
		{
			// The three failure cases share one pattern: reset the PvP mode, leave the room, then
			// show a dialog whose confirm action returns to PvP home, or to "EndLessChose" when
			// the config is null.
			case PvPGameFlowEvent.WaitOptReplayTimeOut:
				PvPGameManager.CheckResetPVPMode();
				TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom();
                    message = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout);
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(message, null, delegate
				{
					if (TSingleton<PvPGameFlowHandler>.Instance.Config != null) 
					{
						UIGameplay.LoadPvPHome(TSingleton<PvPGameFlowHandler>.Instance.Config);
					} 
					else 
					{
						WaitScene.Instance.LoadScene ("EndLessChose");
					}
				});
				break;
			case PvPGameFlowEvent.AllPlayerJoinedRoomDone:
				if (waitingOptText != null)
				{
					waitingOptText.SetActive(false);
				}
				if (waitingFriendText != null)
				{
					waitingFriendText.SetActive(false);
				}
				break;
			case PvPGameFlowEvent.JoinRoomFailed:
				PvPGameManager.CheckResetPVPMode();
				TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom();
				message = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_join_room_failed);
				ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(message, null, delegate
				{
					if (TSingleton<PvPGameFlowHandler>.Instance.Config != null) 
					{
						UIGameplay.LoadPvPHome(TSingleton<PvPGameFlowHandler>.Instance.Config);
					} 
					else 
					{
		     			WaitScene.Instance.LoadScene ("EndLessChose");
					}
				});
				break;
			case PvPGameFlowEvent.Disconnected:
				PvPGameManager.CheckResetPVPMode();
				TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom();
				ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue (LocalizationKey.popup_disconnected), null, delegate
				{
					if (TSingleton<PvPGameFlowHandler>.Instance.Config != null) 
					{
						UIGameplay.LoadPvPHome(TSingleton<PvPGameFlowHandler>.Instance.Config);
					} 
					else 
					{
						WaitScene.Instance.LoadScene ("EndLessChose");
					}
				});
				break;
			case PvPGameFlowEvent.StartLoadingGameScene:
					// Only public 2-player matches register the opponent with the point
					// calculator; opponentId was stored earlier by UpdateWinLosePoint.
					bool hasPassword = !string.IsNullOrEmpty (config.password);
					if (hasPassword == false && maxPlayer == 2)
					{
						mPVPPointCalculator.AddOpponents (opponentId);
					}
					// Scene choice: 2 players load the clan tour or endless multi loader by
					// pvpType, 4 players the team or free-for-all loader; other sizes load nothing
					// here.
					if (maxPlayer == 2)
					{
						if (ItemManager.fromChat) {
							AnalysticManager.Instance.JoinPvPFromChat (config.bet);
						}
						if(config.pvpType == PVPType.PVP1vs1ClanTour)
						{
							WaitScene.Instance.LoadScene("LoadingMultiClanTour");
						}
						else {
							WaitScene.Instance.LoadScene("LoadingEndLessMulti");
						}
					}
					else if (maxPlayer == 4)
					{
						if (isPvPTeam)
						{
							WaitScene.Instance.LoadScene("Loading4PlayerTeamGame");
						}
						else
						{
							WaitScene.Instance.LoadScene("Loading4PlayerGame");
						}
					}
				// Zeros the ship and skill on the shared player data and broadcasts it as a room
				// data change.
				PvPGameManager.playerData.ownedShip = 0;
				PvPGameManager.playerData.shipSkill = 0;
				TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.RoomDataChange, PvPGameManager.playerData);
				break;
			default:
				break;
		}
	}
	#endregion

	#region IGameFlowEvent implement
	public override void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
	{
		UpdatePlayerListUI(listPlayerDatas, dataPlace);
	}

	/// <summary>
	/// Slot i shows entry i of the list; a slot past the list's end or with a null entry is cleared
	/// and animated, with a flag in arena mode and an avatar otherwise.
	/// </summary>
	public virtual void UpdatePlayerListUI(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
	{
		int numDataPlayer = 0;
		for (int i = 0; i < playerProfiles.Length; i++)
		{
			if (i < listPlayerDatas.Length && listPlayerDatas[i] != null)
			{
				numDataPlayer++;
				playerProfiles[i].SetData(listPlayerDatas[i]);
			}
			else
			{
				if(ItemManager.pvpMode == PvPMode.PVPArena) {
					playerProfiles [i].StartAnimateFlag ();
				} else {
					playerProfiles[i].StartAnimateAvatar();
				}
				playerProfiles[i].ClearData();
			}
		}

		// Stakes and points are shown only when every slot holds data, e.g. 2 of 2; any gap resets
		// the panel in the else branch.
		if (numDataPlayer == playerProfiles.Length && playerProfiles.Length == maxPlayer)
		{
			// max player in room
			if (maxPlayer == 2)
			{
				// In a 2-player room the last entry is taken as the opponent.
				PvPPlayerData otherProfile = listPlayerDatas[listPlayerDatas.Length - 1];
				UpdateWinLosePoint(otherProfile.pvpPoint, listPlayerDatas[listPlayerDatas.Length - 1].id);

				//Caculator Win Multi Plier
				impactHPOnWinPercentage = TSingleton<PVPDifficultController>.Instance.GetBonusHPPercentage(otherProfile.winPoint);
				impactAdditionShipCooldown = TSingleton<PVPDifficultController>.Instance.GetBonusCooldownShipDuration(otherProfile.winPoint);
				// The difficulty adjustment is sent to analytics only when the HP bonus is
				// non-zero.
				if (impactHPOnWinPercentage != 0)
				{
					AnalysticManager.Instance.PVPDifficultControl(2, impactHPOnWinPercentage);
				}
				// The leave buttons stay visible in replays.
				if (ItemManager.isReplayPvP == false)
				{
					HideLeaveButton();
				}
				UpdateBetInfo();
			}
			else if (maxPlayer == 4)
			{
				int[] orderedPvPPoints;
				int[] orderedWinpoint;
				string[] orderedId;
				int[] myTeamPoints = new int[2];
				// Team mode treats seats 0 and 1 as the local team and seats 3 and 2 as opponents,
				// so orderedPvPPoints[0] comes from seat 3 and orderedPvPPoints[1] from seat 2.
				if (isPvPTeam)
				{
					orderedPvPPoints = new int[2];
					orderedId = new string[2];
					for (int i = 0; i < 2; i++)
					{
						orderedPvPPoints[i] = listPlayerDatas[3 - i].pvpPoint;
						orderedId[i] = listPlayerDatas[3 - i].id;
						myTeamPoints[i] = listPlayerDatas[i].pvpPoint;
					}
				}
				else
				{
					// Free-for-all takes the entries after the local player's seat 0 as the
					// opponents. With 4 players, entries 1..3 are used.
					orderedPvPPoints = new int[listPlayerDatas.Length - 1];
					orderedWinpoint = new int[listPlayerDatas.Length - 1];
					orderedId = new string[listPlayerDatas.Length - 1];
					for (int i = 0; i < orderedPvPPoints.Length; i++)
					{
						orderedPvPPoints[i] = listPlayerDatas[i + 1].pvpPoint;
						orderedWinpoint[i] = listPlayerDatas[i + 1].winPoint;
						orderedId[i] = listPlayerDatas[i + 1].id;
					}
					//Caculator Win Multi Plier
					impactHPOnWinPercentage = TSingleton<PVPDifficultController>.Instance.GetBonusHPPercentage(orderedWinpoint);
					impactAdditionShipCooldown = TSingleton<PVPDifficultController>.Instance.GetBonusCooldownShipDuration(orderedWinpoint);

					if (impactHPOnWinPercentage != 0)
					{
						AnalysticManager.Instance.PVPDifficultControl(4, impactHPOnWinPercentage);
					}
				}

				// In free-for-all mode myTeamPoints stays all zero; that overload reads it only in
				// team mode.
				UpdateWinLosePoint(myTeamPoints, orderedId, orderedPvPPoints, isPvPTeam);
				UpdateBetInfo();
				if (ItemManager.isReplayPvP == false)
				{
					HideLeaveButton();
				}
			}
			else
			{
				// not support yet!
				if (betAmoutObj != null)
				{
					betAmoutObj.SetActive(false);
				}
				if (winAmoutObj != null)
				{
					winAmoutObj.SetActive(false);
				}

			}
		}
		else
		{
			// init player data... clear txt point
			if (winPoint != null)
			{
				winPoint.text = string.Empty;
			}
			if (losePoint != null)
			{
				losePoint.text = string.Empty;
			}
			if (betAmount != null)
			{
				betAmount.text = string.Empty;
			}
			if (winAmount != null)
			{
				winAmount.text = string.Empty;
			}

			if (betAmoutObj != null)
			{
				betAmoutObj.SetActive(false);
			}
			if (winAmoutObj != null)
			{
				winAmoutObj.SetActive(false);
			}

			ShowLeaveButton();
		}
	}

	protected void HideLeaveButton()
	{
		isCanLeaveRoom = false;
		if (leaveButton != null)
		{
			leaveButton.SetActive(false);
		}
		if (leaveButton2 != null)
		{
			leaveButton2.SetActive(false);
		}
	}

	protected void ShowLeaveButton()
	{
		isCanLeaveRoom = true;
		if (leaveButton != null)
		{
			leaveButton.SetActive(true);
		}
		if (leaveButton2 != null)
		{
			leaveButton2.SetActive(true);
		}
	}
	#endregion

	#region utility
	public override PvPPlayerData InitLocalPlayerData()
	{
      	// Uses this room's size and team flag, so Awake must have set maxPlayer first.
      	return CreatePlayerData(maxPlayer, isPvPTeam);
	}

	/// <summary>
	/// Copies the unlocked ship list into an array of the same length and order.
	/// </summary>
	public static int[] GetUnlockedShips ()
	{
		List<int> unlockedShips = BonusController.GetUnlockedShips ();
		int[] ships = new int[unlockedShips.Count];
		for (int i = 0; i < unlockedShips.Count; i++) {
			ships [i] = unlockedShips [i];
		}

		return ships;
	}

	/// <summary>
	/// Slot 0 gets indexSkinSpaceship1 and slot 9 gets indexSkinSpaceship10, so the loop runs i
	/// from 1 to 10 and writes to i - 1.
	/// </summary>
	public static int[] GetUnlockedSkins ()
	{
		int[] skins = new int[10];
		for (int i = 1; i <= skins.Length; i++) {
			int skin = 0;
			switch (i) {
			case 1:
				skin = ItemManager.indexSkinSpaceship1;
				break;
			case 2:
				skin = ItemManager.indexSkinSpaceship2;
				break;
			case 3:
				skin = ItemManager.indexSkinSpaceship3;
				break;
			case 4:
				skin = ItemManager.indexSkinSpaceship4;
				break;
			case 5:
				skin = ItemManager.indexSkinSpaceship5;
				break;
			case 6:
				skin = ItemManager.indexSkinSpaceship6;
				break;
			case 7:
				skin = ItemManager.indexSkinSpaceship7;
				break;
			case 8:
				skin = ItemManager.indexSkinSpaceship8;
				break;
			case 9:
				skin = ItemManager.indexSkinSpaceship9;
				break;
			case 10:
				skin = ItemManager.indexSkinSpaceship10;
				break;
			}
			skins [i - 1] = skin;
		}

		return skins;
	}

	/// <summary>
	/// Builds the local player's record and also stores it in PvPGameManager.playerData; the life
	/// count is 3 in 2-player rooms and 1 otherwise.
	/// </summary>
	public static PvPPlayerData CreatePlayerData(int maxPlayer, bool isPvPTeam)
	{
		PvPPlayerData playerData = new PvPPlayerData();
		string playerID = string.Empty;
		FiBPvPLeaderBoard.GetOrRandomUserId(ref playerID);

		playerData.id = playerID;
		playerData.name = PlayerPrefs.GetString("NameUser", "NoName");
		playerData.cp = ItemManager.combatPower;
		playerData.pvpPoint =  DecodeData.Get(GAMESTATE.PVP_POINT, 0);
		playerData.isDefeat = false;
		playerData.winPercent = ItemManager.Instance.GetWLPercent(maxPlayer);
		playerData.countryCode = FlagManager.Instance.GetMyContryCode();
		playerData.wave = 0;
		playerData.waveTime = 0;
		playerData.vip = DecodeData.Get(GAMESTATE.VIP, 0);
		playerData.life = maxPlayer == 2 ? 3 : 1;

		// Picks the highest ship from 4 to 10 whose stored flag equals 1, else 3; e.g. flags set
		// on ships 4 and 7 give 7.
		int skinDefault = 3;
		for (int i = 4; i <= 10; i++)
		{
			if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(i), 0) == 1)
			{
				skinDefault = i;
			}
		}

		// In random-ship mode the owned ship is the drawn index plus one, e.g. 0 becomes 1, and
		// the unlocked list is sent along.
		if (ItemManager.IsPVPRandomShip()) 
		{
			playerData.ownedShip = ItemManager.pvpRandomShip + 1;
			playerData.unlockedShips = GetUnlockedShips ();
		} 
		else 
		{
			playerData.ownedShip = skinDefault;
		}

		// The skill always comes from skinDefault, even when random-ship mode set a different
		// owned ship; e.g. ship 7 reads index 6, that is indexSkinSpaceship7, and a value of 3 is
		// sent as 0.
		playerData.shipSkill = GetSkillSpaceShip(skinDefault - 1);
		if (playerData.shipSkill == 3) {
			playerData.shipSkill = 0;
		}

		string nameUser = PlayerPrefs.GetString("NameUser", "NoName");
		ChatUserData chatUserData = ChatUserData.Create (nameUser);
		playerData.chatSenderID = chatUserData.SenderID;
		PvPGameManager.playerData = playerData;

		// Outside arena mode both arena fields are set to -1.
		if (ItemManager.pvpMode == PvPMode.PVPArena) {
			PVPArenaControler pvpArenaController = new PVPArenaControler ();
			playerData.arenaWin = pvpArenaController.GetTotalWin ();
			playerData.arenaRemainHeart = pvpArenaController.GetRemainHeart ();
		} else {
			playerData.arenaWin = -1;
			playerData.arenaRemainHeart = -1;
		}

		playerData.clanAvatar = GAMESTATE.clanInfo.avatar;
		playerData.clanAvatarVip = GAMESTATE.clanInfo.avatarVip;
		playerData.clanName = GAMESTATE.clanInfo.name;
		playerData.winPoint = TSingleton<PVPDifficultController>.Instance.WinPoint;
		return playerData;
	}

	/// <summary>
	/// Index 0 to 9 returns indexSkinSpaceship1 to indexSkinSpaceship10; any other index returns 0.
	/// </summary>
	public static int GetSkillSpaceShip(int typeBullIndex)
	{
		int numSkill = 0;
		switch (typeBullIndex)
		{
			case 0:
				numSkill = ItemManager.indexSkinSpaceship1;
				break;
			case 1:
				numSkill = ItemManager.indexSkinSpaceship2;
				break;
			case 2:
				numSkill = ItemManager.indexSkinSpaceship3;
				break;
			case 3:
				numSkill = ItemManager.indexSkinSpaceship4;
				break;
			case 4:
				numSkill = ItemManager.indexSkinSpaceship5;
				break;
			case 5:
				numSkill = ItemManager.indexSkinSpaceship6;
				break;
			case 6:
				numSkill = ItemManager.indexSkinSpaceship7;
				break;
			case 7:
				numSkill = ItemManager.indexSkinSpaceship8;
				break;
			case 8:
				numSkill = ItemManager.indexSkinSpaceship9;
				break;
			case 9:
				numSkill = ItemManager.indexSkinSpaceship10;
				break;
			default:
				break;
		}
		return numSkill;
	}

	/// <summary>
	/// 2-player preview: both values come from the calculator, given whether the room has a
	/// password, own league range, own stored points, and the opponent's id and points. The
	/// localized titles are expected to hold a {0} slot for the number.
	/// </summary>
	protected void UpdateWinLosePoint(int optPoint, string opponentId)
	{
		RoomManager.opponentId = opponentId;
		bool hasPassword = !string.IsNullOrEmpty(TSingleton<PvPGameFlowHandler>.Instance.Config.password);
		CPRange cpRange = CalcCPRange();
		int ownPoint = DecodeData.Get(GAMESTATE.PVP_POINT, 0);
		winPointEnd = mPVPPointCalculator.GetPVP2WinPoint(hasPassword, cpRange, ownPoint, opponentId, optPoint);
		losePointEnd = mPVPPointCalculator.GetPVP2LosePoint(hasPassword, cpRange, ownPoint, opponentId, optPoint);

		winPoint.text = string.Format(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("title_win"), winPointEnd);
		losePoint.text = string.Format(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("title_lose"), losePointEnd);

		if (waitingOptText != null)
		{
			waitingOptText.SetActive(false);
		}
		if (waitingFriendText != null)
		{
			waitingFriendText.SetActive(false);
		}
	}

	/// <summary>
	/// With 4 players, team mode uses both sides' points and the opponents' ids, while free-for-all
	/// uses only the opponents' points.
	/// </summary>
	protected void UpdateWinLosePoint(int[] ourPoints, string[] opponentId, int[] optPoint, bool isPvPTeam)
	{
		CPRange cpRange = CalcCPRange();
		if (isPvPTeam)
		{
			winPointEnd = mPVPPointCalculator.GetPVP2Vs2WinPoint(cpRange, ourPoints, opponentId, optPoint);
			losePointEnd = mPVPPointCalculator.GetPVP2Vs2LosePoint(cpRange, ourPoints, opponentId, optPoint);
		}
		else
		{
			winPointEnd = mPVPPointCalculator.GetPVP4WinPoint(cpRange, optPoint);
			losePointEnd = mPVPPointCalculator.GetPVP4LosePoint(cpRange, optPoint);
		}

		winPoint.text = string.Format(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("title_win"), winPointEnd);
		losePoint.text = string.Format(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("title_lose"), losePointEnd);
	}

	protected void UpdateBetInfo()
	{
		if (betAmoutObj != null)
		{
			betAmoutObj.SetActive(true);
		}
		if (winAmoutObj != null)
		{
			winAmoutObj.SetActive(true);
		}
		if (betAmount != null && betIcon != null)
		{
			PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
			betAmount.text = config.bet.ToString();
			// Icon index 0 stands for crystal and 1 for any other bet type.
			betIcon.ChangeImageUI(config.betType == BetType.Crystal?0:1, false);
		}
		if (winAmoutObj != null && winIcon != null)
		{
			PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
			// The shown prize comes from GameManager.CalculateWinAmount, which also receives the
			// team flag.
			winAmount.text = GameManager.CalculateWinAmount(config, isPvPTeam).ToString();
			winIcon.ChangeImageUI(config.betType == BetType.Crystal?0:1, false);
		}
	}

	/// <summary>
	/// cpRange is 1-based: 1 shows the first league title and sprite, 6 the super league.
	/// </summary>
	protected void UpdateChampions(int cpRange)
	{
		if (isClanTour == false) {
			string[] league = LeagueName ();
			if (champions != null) {
				champions.text = league [cpRange - 1];
			}

			if (imgLeagueIcon1 != null) {
				imgLeagueIcon1.sprite = sprLeague [cpRange - 1];
			}
			if (imgLeagueIcon2 != null) {
				imgLeagueIcon2.sprite = sprLeague [cpRange - 1];
			}
		} else {
			champions.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("txt_power_tour");
		}
	}

	/// <summary>
	/// Full-skill PvP always returns Range_6 whatever the combat power; otherwise the range comes
	/// from CombatPowerManager, using the remote CP thresholds when a config is loaded and null
	/// thresholds when not.
	/// </summary>
	public static CPRange CalcCPRange(int cp)
	{
		// if pvp using skill
		if (ItemManager.isPvpFullSkill)
		{
			return CPRange.Range_6;
		}
		
		CombatPowerManager cpManager = new CombatPowerManager();
		float[] configCPRanges = null;
		if (ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.Config != null)
		{
			configCPRanges = ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.Config.combatPowerPvPRanges;
		}
		return (CPRange)(cpManager.GetPvPRangeByCombat(cp, configCPRanges));
	}

	/// <summary>
	/// Same as the overload above, fed with the local player's total combat power.
	/// </summary>
	public static CPRange CalcCPRange()
	{
		CombatPowerManager cpManager = new CombatPowerManager();
		int totalCP = cpManager.CalculateTotalCP();
		return CalcCPRange(totalCP);
	}

	/// <summary>
	/// Returns the CP bounds of a range from CombatPowerManager, using the remote thresholds when
	/// they are loaded.
	/// </summary>
	public static int[] CalcDevideCPRange(bool isTwoPlayer, int range)
	{
		CombatPowerManager cpManager = new CombatPowerManager();
		int[] cpRange = new int[0];
		var crossAdsConfig = ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.Config;
		cpRange = cpManager.GetDevideCPRange(crossAdsConfig == null?null:crossAdsConfig.combatPowerPvPRanges, range);
		return cpRange;
	}

	public void OnClickInvite()
	{
	    // int.Parse throws unless the room password is an integer string.
	    SingletonGame<FBManager>.Instance.shareMessage (int.Parse(TSingleton<PvPGameFlowHandler>.Instance.Config.password), TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
		Facebook.Unity.FB.Mobile.AppInvite(new System.Uri("https://fb.me/" + Facebook.Unity.FB.AppId));
	}

	/// <summary>
	/// Returns false and shows the check-internet dialog when the device reports no network;
	/// callers should stop on false.
	/// </summary>
	public static bool CheckConnection()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			
			ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue (LocalizationKey.msg_check_internet), null, null);
			return false;
		}
		return true;
	}
	#endregion

	/// <summary>
	/// Runs the ship draw animation only in random-ship mode and only when the RandomShip component
	/// is set.
	/// </summary>
	public override void ShowRandomShip()
	{
		if (ItemManager.IsPVPRandomShip() && randomShip != null) 
		{
			randomShip.gameObject.SetActive(true);
			randomShip.RandomShipAnimate();
		}
	}

	/// <summary>
	/// A value of -1 means no countdown: the number and effect are hidden and the leave buttons
	/// come back; any other value is shown and hides them.
	/// </summary>
	public override void OnDelayCountdownTick(int remainSeconds)
	{
		if (countDownStartGameText != null)
		{
			countDownStartGameText.gameObject.SetActive(remainSeconds != -1);
			if (countDownStartGameEffect != null)
			{
				countDownStartGameEffect.SetActive(remainSeconds != -1);
			}
			leaveButton.SetActive(remainSeconds == -1);
			if(btnLeaveWithCode!=null)
				btnLeaveWithCode.SetActive(remainSeconds == -1);
			
			countDownStartGameText.text = remainSeconds == -1 ? string.Empty : remainSeconds.ToString();
		}
		// At 3 seconds left in random-ship mode the draw animation stops on the chosen ship, and
		// only then is the random ship allowed to be shown.
		if (TSingleton<PVPRandomModeController>.Instance.IsRandomShipOpening() && remainSeconds == 3)
		{
			if (randomShip != null)
			{
				ItemManager.enableShowRandomShip = true;
				randomShip.StopRandomShip(ItemManager.pvpRandomShip);
			}
		}
	}

	/// <summary>
	/// Returns six localized titles: leagues 1 to 5, then the super league at index 5.
	/// </summary>
	public static string[] LeagueName(){
		Localization.LocalizationManager localizedInstance = TSingleton<Localization.LocalizationManager>.Instance;
		string league1Title = localizedInstance.GetLocalizedValue("title_league_1");
		string league2Title = localizedInstance.GetLocalizedValue("title_league_2");
		string league3Title = localizedInstance.GetLocalizedValue("title_league_3");
		string league4Title = localizedInstance.GetLocalizedValue("title_league_4");
		string league5Title = localizedInstance.GetLocalizedValue("title_league_5");
		string superLeagueTitle = localizedInstance.GetLocalizedValue("txt_super_league");

		string[] league = {
			league1Title,
			league2Title,
			league3Title,
			league4Title,
			league5Title,
			superLeagueTitle
		};

		return league;
	}
}
