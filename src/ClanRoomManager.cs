/*
 * Sets up and runs one-on-one clan PvP matches through the shared PvPGameFlowHandler singleton.
 * Creating or joining a room first picks the stake from GAMESTATE.turnPlayClanPvP, builds a room
 * config, connects, and then creates or joins the room by code. Level data comes from the
 * PvPLevelGenerator singleton: it is built and serialized on one side, then parsed from JSON on
 * the other. Flow events drive scene loading and failure popups, and stake changes are routed to
 * gold or crystal balances. InitLocalPlayerData fills PvPGameManager.playerData, which the
 * StartLoadingGameScene event later sends to the other side.
 */
using System;
using UnityEngine;
using Localization;

public class ClanRoomManager : PvPRoomMonoBehaviour
{
    private int maxPlayer = 2;

    public void OnClickCreate(string nameRoom)
    {
        // The stake set here is overwritten by every branch below. Turn counts map as follows: 0
        // or less gives 4 crystals, 1 gives 4 crystals, 2 gives 2 crystals, and 3 or more gives
        // 10000 gold. For example, a turn count of 2 gives a stake of 2 crystals.
        int bet = 10000;
        BetType betType = BetType.Gold;
        if (GAMESTATE.turnPlayClanPvP <= 0)
        {
            bet = 4;
            betType = BetType.Crystal;
        }
        else if (GAMESTATE.turnPlayClanPvP >= 3)
        {
            bet = 10000;
            betType = BetType.Gold;
        }
        else if (GAMESTATE.turnPlayClanPvP == 2)
        {
            bet = 2;
            betType = BetType.Crystal;
        }
        else
        {
            bet = 4;
            betType = BetType.Crystal;
        }

        // Join builds its config with the same arguments and filter as this, so a joining client's
        // config lines up with the creator's for the same room name.
        PvPGameConfig config = PvPGameConfig.CreateGameConfig(2, bet, betType, nameRoom, PVPType.PvP1vs1Clan, UIQuickPlay1vs1.MATCH_MINUTES);
        config.roomFilters = new[] { 1111111 };
        TSingleton<PvPGameFlowHandler>.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);
        // Creating the room and firing LoadRoomCompleted happen only when the connect result is
        // true.
        TSingleton<PvPGameFlowHandler>.Instance.Connect(success =>
        {
            if (!success)
            {
                OnGameFlowEvent(PvPGameFlowEvent.Disconnected);
                return;
            }
            // The room has to be created before LoadRoomCompleted is fired.
            TSingleton<PvPGameFlowHandler>.Instance.CreateRoomWithCode(config);
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, null);
        }, 3f);
    }

    /// <summary>
    /// Chooses the stake from the turn count exactly as OnClickCreate does, then joins by code
    /// instead of creating.
    /// </summary>
    public void OnClickJoin(string nameRoom)
    {
        int bet = 10000;
        BetType betType = BetType.Gold;
        if (GAMESTATE.turnPlayClanPvP <= 0)
        {
            bet = 4;
            betType = BetType.Crystal;
        }
        else if (GAMESTATE.turnPlayClanPvP >= 3)
        {
            bet = 10000;
            betType = BetType.Gold;
        }
        else if (GAMESTATE.turnPlayClanPvP == 2)
        {
            bet = 2;
            betType = BetType.Crystal;
        }
        else
        {
            bet = 4;
            betType = BetType.Crystal;
        }

        PvPGameConfig config = PvPGameConfig.CreateGameConfig(2, bet, betType, nameRoom, PVPType.PvP1vs1Clan, UIQuickPlay1vs1.MATCH_MINUTES);
        config.roomFilters = new[] { 1111111 };
        TSingleton<PvPGameFlowHandler>.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);
        TSingleton<PvPGameFlowHandler>.Instance.Connect(success =>
        {
            // If the connection fails, this goes through the shared Disconnected handling, which
            // leaves the room, shows a popup and resets the chat state.
            if (!success)
            {
                OnGameFlowEvent(PvPGameFlowEvent.Disconnected);
                return;
            }
            TSingleton<PvPGameFlowHandler>.Instance.JoinRoomWithCode(config);
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, null);
            // This accept message is sent only after a join attempt, and never when creating a
            // room.
            ClanPvPChat.Instance.privateMessage.SenMessageAccept();
        }, 3f);
    }

    /// <summary>
    /// Builds a level from the computed CP range, then serializes the generator's state, so the
    /// JSON reflects the level just created.
    /// </summary>
    public override string CreateLevelData()
    {
        string jsonLevelData = string.Empty;
        CPRange range = RoomManager.CalcCPRange();
        TSingleton<PvPLevelGenerator>.Instance.CreateLevelData(range);
        jsonLevelData = TSingleton<PvPLevelGenerator>.Instance.ToJsonString();
        return jsonLevelData;
    }

    public override void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
        switch (type)
        {
            case BetType.Crystal:
                if (betAmount > 0)
                {
                    // A positive amount is recorded as a crystal collection. Zero or a negative
                    // amount goes to the spend branch.
                    GoldInapp.Instance.UpdateCrystal(betAmount, CollectCrystal.PvPClan);
                }
                else
                {
                    GoldInapp.Instance.UpdateCrystal(betAmount, SpendCrystal.PvPClan);
                }
                break;
            // Any bet type other than Crystal is handled as gold.
            default:
                if (betAmount > 0)
                {
                    GoldInapp.Instance.UpdateGold(betAmount, CollectGold.PvPClan);
                }
                else
                {
                    GoldInapp.Instance.UpdateGold(betAmount, SpendGold.PvPClan);
                }
                break;
        }
    }

    public override void OnReceivedSyncLevelDataEvent(string jsonLevelData)
    {
        // Parses into the same generator singleton that CreateLevelData fills, so the receiving
        // side ends up holding the sender's level.
        TSingleton<PvPLevelGenerator>.Instance.ParseLevelData(jsonLevelData);
    }

    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
        string content = string.Empty;
        BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString(), false);
        switch (eventType)
        {
            // AllPlayerJoinedRoomDone, LoseGame and ReplayTimeOut do nothing here, and any event
            // not listed is ignored.
            case PvPGameFlowEvent.AllPlayerJoinedRoomDone:
                break;

            case PvPGameFlowEvent.LoseGame:

                break;

            case PvPGameFlowEvent.ReplayTimeOut:

                break;

            // The three failure cases share the same steps: leave the room, show a localized popup
            // whose confirm action is empty, hide the waiting UI, and set the chat status back to
            // Online.
            case PvPGameFlowEvent.WaitOptReplayTimeOut:
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(null);
                content = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout);
                SingletonPopup<DialogConfirm>.Instance.Show(content, null, (Action)(() =>
                {
                }), string.Empty);
                ClanPvPChat.Instance.HideWaiting();
                ClanPvPChat.Instance.privateMessage.WaitingJoinRoom.SetActive(false);
                ClanPvPChat.Instance.SetUserStatus(ChatUserState.Online);
                break;

            case PvPGameFlowEvent.StartLoadingGameScene:
                Singleton<WaitScene>.Instance.LoadScene("LoadingClanEndLessMulti");
                // Sends the player data stored by InitLocalPlayerData, so that method must run
                // before this event.
                TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
                break;

            case PvPGameFlowEvent.Disconnected:
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(null);
                content = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_disconnected);
                SingletonPopup<DialogConfirm>.Instance.Show(content, null, (Action)(() =>
                {
                }), string.Empty);
                ClanPvPChat.Instance.HideWaiting();
                ClanPvPChat.Instance.privateMessage.WaitingJoinRoom.SetActive(false);
                ClanPvPChat.Instance.SetUserStatus(ChatUserState.Online);
                break;

            case PvPGameFlowEvent.JoinRoomFailed:
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(null);
                content = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_join_room_failed);
                SingletonPopup<DialogConfirm>.Instance.Show(content, null, (Action)(() =>
                {
                }), string.Empty);
                ClanPvPChat.Instance.HideWaiting();
                ClanPvPChat.Instance.privateMessage.WaitingJoinRoom.SetActive(false);
                ClanPvPChat.Instance.SetUserStatus(ChatUserState.Online);
                break;
        }
    }

    public override void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, PvPGameManager.DataIn dataPlace)
    {
    }

    public override PvPPlayerData InitLocalPlayerData()
    {
        PvPPlayerData playerData = new PvPPlayerData();
        string userID = string.Empty;
        // Fills userID through ref, and that value becomes the player's id.
        FiBPvPLeaderBoard.GetOrRandomUserId(ref userID);
        playerData.id = userID;
        playerData.isDefeat = false;
        playerData.name = PlayerPrefs.GetString("NameUser", "NoName");
        playerData.pvpPoint = DecodeData.Get(GAMESTATE.PVP_POINT, 0);
        playerData.cp = ItemManager.combatPower;
        // maxPlayer is 2, matching the one-on-one room.
        playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(maxPlayer);
        playerData.countryCode = TSingleton<FlagManager>.Instance.GetMyContryCode();
        playerData.wave = 0;
        playerData.waveTime = 0;
        playerData.vip = DecodeData.Get(GAMESTATE.VIP, 0);
        // With maxPlayer at 2, life is 3. It would be 1 for any other value.
        playerData.life = maxPlayer != 2 ? 1 : 3;

        // The ship defaults to 3. The loop keeps the highest index from 4 to 10 whose stored flag
        // equals 1. For example, if ships 5 and 7 are flagged, ownedShip becomes 7.
        int ownedShip = 3;
        for (int i = 4; i <= 10; i++)
        {
            if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(i), 0) == 1)
            {
                ownedShip = i;
            }
        }

        playerData.ownedShip = ownedShip;
        // The skill lookup is zero-based, so ship 7 uses index 6.
        playerData.shipSkill = RoomManager.GetSkillSpaceShip(ownedShip - 1);

        string tenNV = PlayerPrefs.GetString("NameUser", "NoName");
        ChatUserData chatUserdata = ChatUserData.Create(tenNV);
        playerData.chatSenderID = chatUserdata.SenderID;

        // The same object is stored here and returned, so the arena fields set below also show
        // through PvPGameManager.playerData.
        PvPGameManager.playerData = playerData;

        playerData.arenaWin = -1;
        playerData.arenaRemainHeart = -1;
        return playerData;
    }
}
