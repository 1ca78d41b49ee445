/*
 * Everything runs on the main thread: Update drains the client's queued room events into Receive
 * and then advances the current Phase on one-second ticks of unscaled time. The public entry
 * points reset room state through LeaveCurrentRoom, OnEnteredRoom or EnterWaitingRoom before a new
 * round begins. Progress is gated by actor sets: readyActors must cover every actor before the
 * level is sent, and loadedActors before the game countdown, while lostActors keeps each loss from
 * being reported twice. Player data lives in PVPController, which is fed the same way from local
 * calls and from remote messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RealtimeRooms;
using UnityEngine;

/// <summary>
/// The PvP client: connects to the realtime room server, finds or creates the room of a match
/// (quick play by filters, or a private room by code), and runs the match flow over it. Players
/// send each other their data; when the room is full the master sends the level, every client
/// counts down, takes the stake and loads the match; when all loaded play starts on the match
/// clock, and the master settles the result. Afterwards players may play again in the same room.
/// What happens is reported to the registered screen (PvPRoomMonoBehaviour / PvPGameMonoBehaviour).
/// </summary>
public class PvPGameFlowHandler : TSingleton<PvPGameFlowHandler>
{
    /// <summary>Seconds of the countdown between a full room and the match scene.</summary>
    public const int START_COUNTDOWN_SECONDS = 5;
    /// <summary>Seconds of the countdown once every player loaded the match.</summary>
    public const int GAME_COUNTDOWN_SECONDS = 3;
    /// <summary>The last seconds of the match that get the ending countdown.</summary>
    public const int ENDING_COUNTDOWN_SECONDS = 10;
    /// <summary>Seconds after a match to ask for a replay.</summary>
    public const int REPLAY_SECONDS = 15;
    /// <summary>Seconds a room for a replay or a clan match waits for the opponents.</summary>
    public const int WAIT_OPPONENT_SECONDS = 60;
    /// <summary>Seconds the room is held after the last replay player quit, before it is offered to others.</summary>
    public const int PUBLISH_ROOM_SECONDS = 3;
    /// <summary>Seconds the loaded players wait for the others to load the match.</summary>
    public const int WAIT_OPPONENT_LOADING_SECONDS = 30;
    /// <summary>Seconds this player may take to load the match.</summary>
    public const int LOAD_GAME_SECONDS = 60;

    /// <summary>
    /// Keys of the room properties; QuickPlay matches rooms on type, bet, betType and filter, while
    /// max and minutes are read back by a player joining by code.
    /// </summary>
    const string KEY_TYPE = "type";
    const string KEY_BET = "bet";
    const string KEY_BET_TYPE = "betType";
    const string KEY_MAX_PLAYER = "max";
    const string KEY_MINUTES = "minutes";
    const string KEY_FILTER = "filter";

    /// <summary>
    /// The flow goes Idle, WaitingRoom, StartCountdown, LoadingGame, GameCountdown, Playing, Ended;
    /// StopCountdown steps back to WaitingRoom, Replay re-enters WaitingRoom from Ended, timeouts
    /// and a lone player during loading jump to Ended, and a lost network drops to Idle.
    /// </summary>
    enum Phase
    {
        Idle,
        WaitingRoom,
        StartCountdown,
        LoadingGame,
        GameCountdown,
        Playing,
        Ended
    }

    /// <summary>
    /// What the master sends with LevelData: the level built by its screen and a key that every
    /// client stores as PVPController.privateKey.
    /// </summary>
    class LevelMessage
    {
        public string level;
        public long key;
    }

    /// <summary>The config of the last room asked for; stays after leaving, null before any.</summary>
    public PvPGameConfig Config { get; private set; }

    /// <summary>Single or team rules, set by SetPhotoEventCallback.</summary>
    public PVPMode mode;

    /// <summary>The players of the room and the rules of the mode.</summary>
    public PVPGameFlowController PVPController { get; private set; }

    /// <summary>Seconds the last match lasted.</summary>
    public int TotalMatchTime { get; private set; }

    /// <summary>
    /// The screen registered last; when it is a PvPGameMonoBehaviour the match events go to it as
    /// well, through GameListener.
    /// </summary>
    PvPRoomMonoBehaviour listener;
    /// <summary>
    /// Created by the first EnsureConnected and kept across rooms; OnDestroy disconnects it.
    /// </summary>
    Client client;
    Phase phase = Phase.Idle;

    /// <summary>Actors whose waiting-room screen is ready with their data.</summary>
    readonly HashSet<int> readyActors = new HashSet<int>();
    /// <summary>
    /// Actors that finished loading the match; CheckAllLoaded waits until it holds every actor in
    /// the room.
    /// </summary>
    readonly HashSet<int> loadedActors = new HashSet<int>();
    /// <summary>
    /// Actors that sent Replay since the last final result; Replay copies them into readyActors.
    /// </summary>
    readonly HashSet<int> replayActors = new HashSet<int>();
    /// <summary>
    /// Actors already reported as losers, so a later result does not list them again.
    /// </summary>
    readonly HashSet<int> lostActors = new HashSet<int>();
    /// <summary>
    /// Data of players who left during play, handed once to the game screen by the next game update
    /// of NotifyPlayers and then cleared.
    /// </summary>
    readonly ArrayList newlyDisconnected = new ArrayList();

    /// <summary>
    /// Per-round flags: allJoinedFired sends AllPlayerJoinedRoomDone once, levelReady marks the
    /// level as sent or received, resultApplied marks a final result, localLostFired sends LoseGame
    /// once, timeOver marks the match clock at zero; EnterWaitingRoom resets these and localLoaded,
    /// while joinFailed is cleared only by LeaveCurrentRoom.
    /// </summary>
    bool allJoinedFired;
    bool levelReady;
    bool localLoaded;
    bool resultApplied;
    bool localLostFired;
    bool timeOver;
    bool joinFailed;
    /// <summary>
    /// Seat last announced as leader; -1 so the first leader found in a match is announced.
    /// </summary>
    int leaderSeat = -1;
    /// <summary>
    /// countdown holds the seconds left of a countdown phase, tickTimer gathers frame time toward
    /// the next whole second, phaseTime and waitTime time the loading and waiting limits, and
    /// publishTime is -1 when no room publish is pending.
    /// </summary>
    int countdown;
    float tickTimer;
    float phaseTime;
    float waitTime;
    float publishTime = -1f;

    #region listener

    /// <summary>
    /// The screen that gets the events from now on (a screen registers itself when enabled).
    /// </summary>
    public void Register(PvPRoomMonoBehaviour room)
    {
        // A screen still held by another handler is taken from it first, so each screen reports to
        // one handler.
        if (room.flowHandler != null && room.flowHandler != this)
        {
            room.flowHandler.Unregister(room);
        }
        room.flowHandler = this;
        listener = room;
        // A join by code that failed before this screen registered is told again, so a
        // waiting-room screen loaded after the failure still shows it.
        if (joinFailed)
        {
            Notify(PvPGameFlowEvent.JoinRoomFailed);
        }
    }

    /// <summary>
    /// Only links that point to this pair are cleared, so a screen unregistering late does not
    /// detach a newer one.
    /// </summary>
    public void Unregister(PvPRoomMonoBehaviour room)
    {
        if (listener == room)
        {
            listener = null;
        }
        if (room.flowHandler == this)
        {
            room.flowHandler = null;
        }
    }

    /// <summary>
    /// Null while the registered screen is only a room screen; every match callback checks it
    /// first.
    /// </summary>
    PvPGameMonoBehaviour GameListener
    {
        get { return listener as PvPGameMonoBehaviour; }
    }

    void Notify(PvPGameFlowEvent eventType)
    {
        if (listener != null)
        {
            listener.OnGameFlowEvent(eventType);
        }
    }

    /// <summary>
    /// Room updates go to any screen; game updates go to the game screen together with the players
    /// who left since the last game update, so each leaver is passed on once.
    /// </summary>
    void NotifyPlayers(PvPRoomMonoBehaviour.DataIn dataPlace)
    {
        if (listener == null || PVPController == null)
        {
            return;
        }
        PvPPlayerData[] datas = PVPController.CachedPlayerDatas;
        if (GameListener != null && dataPlace == PvPRoomMonoBehaviour.DataIn.Game)
        {
            // Copied before clearing, so the screen keeps its own list.
            ArrayList disconnected = new ArrayList(newlyDisconnected);
            newlyDisconnected.Clear();
            GameListener.OnSomePlayerDataChangeEvent(datas, dataPlace, disconnected);
        }
        else
        {
            listener.OnSomePlayerDataChangeEvent(datas, dataPlace);
        }
    }

    #endregion

    #region public API

    /// <summary>
    /// Picks the match rules of the next room: every player for themself, or teams.
    /// </summary>
    public void SetPhotoEventCallback(PVPMode mode)
    {
        // PVPTeam gets the team controller and every other mode the single one; OnEnteredRoom
        // calls this with the current mode when no controller exists yet.
        this.mode = mode;
        PVPController = mode == PVPMode.PVPTeam ? new PVPTeamGameFlowHandler() : new PVPGameFlowController();
    }

    /// <summary>
    /// Connects to the realtime server; the callback gets true, or false after the timeout when
    /// there is no network.
    /// </summary>
    public void Connect(Action<bool> callback, float timeout = 10f)
    {
        // Without a network the callback waits the whole timeout in real time and then gets false;
        // otherwise it gets true right after EnsureConnected returns, not after the server
        // confirms.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            StartCoroutine(IDelayCallback(timeout, () =>
            {
                if (callback != null)
                {
                    callback(false);
                }
            }));
            return;
        }
        EnsureConnected();
        if (callback != null)
        {
            callback(true);
        }
    }

    /// <summary>
    /// Joins a waiting room of the same kind and stake, trying the filters in order, or opens one
    /// with the first filter for others to find.
    /// </summary>
    public void QuickPlay(PvPGameConfig config)
    {
        // Config is stored before the network check, so the screens keep the last requested config
        // even when connecting fails.
        Config = config;
        if (!EnsureConnected())
        {
            Notify(PvPGameFlowEvent.Disconnected);
            return;
        }
        LeaveCurrentRoom();
        // A config with no filters uses the single filter 0. Example: filters {2, 3} try a room
        // with filter 2, then one with filter 3, and if neither joins a new room is opened with
        // filter 2.
        int[] filters = config.roomFilters != null && config.roomFilters.Length > 0 ? config.roomFilters : new int[] { 0 };
        foreach (int filter in filters)
        {
            Dictionary<string, object> expected = new Dictionary<string, object>
            {
                { KEY_TYPE, (int)config.pvpType },
                { KEY_BET, config.bet },
                { KEY_BET_TYPE, (int)config.betType },
                { KEY_FILTER, filter }
            };
            // The first room that accepts the join ends the search.
            if (client.JoinRandomRoom(expected, config.maxPlayer))
            {
                OnEnteredRoom();
                return;
            }
        }
        // Opened with no name, where CreateRoomWithCode passes the code, and with true where it
        // passes false.
        if (client.CreateRoom(null, config.maxPlayer, true, RoomProperties(config, filters[0])))
        {
            OnEnteredRoom();
        }
        else
        {
            Notify(PvPGameFlowEvent.JoinRoomFailed);
        }
    }

    /// <summary>
    /// Leaves the room and looks for other opponents with the same config.
    /// </summary>
    public void QuickPlayOther()
    {
        // The replay mark is cleared so the next room counts as a fresh match.
        ItemManager.isReplayPvP = false;
        QuickPlay(Config);
    }

    /// <summary>
    /// Opens a private room named by config.password; the joiner takes its stake and kind.
    /// </summary>
    public void CreateRoomWithCode(PvPGameConfig config)
    {
        Config = config;
        if (!EnsureConnected())
        {
            Notify(PvPGameFlowEvent.Disconnected);
            return;
        }
        LeaveCurrentRoom();
        // A private room stores only the first filter; no room is searched for.
        int filter = config.roomFilters != null && config.roomFilters.Length > 0 ? config.roomFilters[0] : 0;
        if (client.CreateRoom(config.password, config.maxPlayer, false, RoomProperties(config, filter)))
        {
            OnEnteredRoom();
        }
        else
        {
            Notify(PvPGameFlowEvent.JoinRoomFailed);
        }
    }

    /// <summary>
    /// Joins the private room named by config.password; JoinRoomFailed (see JoinFailed) when there
    /// is none, it is full or already playing, or its stake is more than the player holds.
    /// </summary>
    public void JoinRoomWithCode(PvPGameConfig config)
    {
        Config = config;
        if (!EnsureConnected())
        {
            Notify(PvPGameFlowEvent.Disconnected);
            return;
        }
        LeaveCurrentRoom();
        // The stake is only known from the joined room's properties, so the join comes first and
        // is undone when the player cannot pay.
        if (!client.JoinRoom(config.password))
        {
            JoinFailed();
            return;
        }
        Dictionary<string, object> properties = client.Room.Properties;
        // The room's values replace the joiner's config, so both players play with the creator's
        // kind, stake, size and length.
        config.pvpType = (PVPType)(int)properties[KEY_TYPE];
        config.bet = (int)properties[KEY_BET];
        config.betType = (BetType)(int)properties[KEY_BET_TYPE];
        config.maxPlayer = (int)properties[KEY_MAX_PLAYER];
        config.matchMinutes = (int)properties[KEY_MINUTES];
        // The stake is checked in the room's currency: gold for BetType.Gold, crystal for any
        // other type. Example: a room with a 500 crystal stake and a player holding 300 crystal
        // leaves the room and fails the join.
        bool canPay = config.betType == BetType.Gold ? GoldInapp.Instance.CheckGold(config.bet) : GoldInapp.Instance.CheckCrystal(config.bet);
        if (!canPay)
        {
            // The stake of the room is more than the player holds.
            client.LeaveRoom();
            JoinFailed();
            return;
        }
        OnEnteredRoom();
    }

    /// <summary>
    /// A failed join by code goes through the waiting room as a join does: the screen hears the
    /// failure, and the waiting room's screen too if the menu loads it, until a room is left or
    /// asked for again.
    /// </summary>
    void JoinFailed()
    {
        // The flag stays set until LeaveCurrentRoom, so Register repeats JoinRoomFailed to every
        // screen that registers meanwhile.
        joinFailed = true;
        // LoadingWaitingRoom comes first so the menu moves to the waiting room, whose screen then
        // hears the failure.
        Notify(PvPGameFlowEvent.LoadingWaitingRoom);
        Notify(PvPGameFlowEvent.JoinRoomFailed);
    }

    /// <summary>
    /// Leaves the room; the callback runs once it is left. The config stays for the screens after.
    /// </summary>
    public void LeaveRoom(Action callback = null)
    {
        LeaveCurrentRoom();
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// After a match: stays in the room to play the same opponents again, back in the waiting room.
    /// </summary>
    public void Replay()
    {
        // Without a room or controller there is nothing to replay, and the screen gets it as an
        // opponent timeout.
        if (client == null || client.Room == null || PVPController == null)
        {
            Notify(PvPGameFlowEvent.WaitOptReplayTimeOut);
            return;
        }
        ItemManager.isReplayPvP = true;
        // IsReplayWating makes UpdateWaitingRoom give up after WAIT_OPPONENT_SECONDS and keeps
        // StopCountdown from making the room visible.
        PVPController.IsReplayWating = true;
        // Only the players who asked for the replay before are back in the room.
        readyActors.Clear();
        // Example: in a room where actors 2 and 3 sent Replay, readyActors becomes {2, 3}, and
        // this player joins them once its screen fires LoadRoomCompleted.
        readyActors.UnionWith(replayActors);
        // The leavers of the last match are forgotten before the new round.
        PVPController.DisconnectedPlayer.Clear();
        EnterWaitingRoom();
        PvPPlayerData local = PVPController.LocalPlayer;
        if (local != null)
        {
            local.isReplay = true;
            // Other clients add this player to replayActors, and to readyActors when they are
            // already in the waiting room.
            Send(PvPSyncDataCode.Replay, local);
        }
        waitTime = 0f;
        Notify(PvPGameFlowEvent.LoadingWaitingRoom);
    }

    /// <summary>
    /// What the game tells the other players: its screen is ready, its data changed, it loaded the
    /// match or reached the last wave first.
    /// </summary>
    public void FireGameEvent(PvPSyncDataCode code, PvPPlayerData data = null)
    {
        // Game events fired with no room or controller are dropped.
        if (client == null || client.Room == null || PVPController == null)
        {
            return;
        }
        int local = client.ActorNumber;
        switch (code)
        {
            case PvPSyncDataCode.LoadRoomCompleted:
                // The screen's fresh data wins over the passed data, which wins over the data kept
                // from the last round.
                PvPPlayerData init = listener != null ? listener.InitLocalPlayerData() : null;
                PvPPlayerData roomData = init ?? data ?? PVPController.LocalPlayer;
                if (roomData == null)
                {
                    return;
                }
                // isReplay tells the others whether this player came back for a replay.
                roomData.isReplay = PVPController.IsReplayWating;
                PVPController.SetData(local, roomData);
                readyActors.Add(local);
                Send(PvPSyncDataCode.LoadRoomCompleted, roomData);
                NotifyPlayers(PvPRoomMonoBehaviour.DataIn.Room);
                // This player may be the last one ready, so the room may be full now.
                CheckRoomFull();
                break;

            case PvPSyncDataCode.RoomDataChange:
            case PvPSyncDataCode.GameDataChange:
                if (data == null)
                {
                    return;
                }
                // During and after the match a life of zero or less counts as defeat, and a defeat
                // once set stays set.
                if (phase == Phase.Playing || phase == Phase.Ended)
                {
                    data.isDefeat = data.isDefeat || data.life <= 0;
                }
                PVPController.SetData(local, data);
                Send(code, data);
                if (code == PvPSyncDataCode.GameDataChange)
                {
                    NotifyPlayers(PvPRoomMonoBehaviour.DataIn.Game);
                    // 0 means no player claimed the last wave.
                    OnMatchDataChanged(0);
                }
                break;

            case PvPSyncDataCode.LoadGamePlayCompleted:
                // Only the first load report of a loading phase counts; a repeat, or one outside
                // loading, is dropped.
                if (phase != Phase.LoadingGame || localLoaded)
                {
                    return;
                }
                localLoaded = true;
                loadedActors.Add(local);
                // From here waitTime measures how long this player waits for the others, against
                // WAIT_OPPONENT_LOADING_SECONDS.
                waitTime = 0f;
                Send(code, null);
                CheckAllLoaded();
                break;

            // The local actor is passed as the claimant, so the master can settle with this player
            // reaching the last wave first.
            case PvPSyncDataCode.WinOnReachTargetFirst:
                if (phase != Phase.Playing)
                {
                    return;
                }
                Send(code, null);
                OnMatchDataChanged(local);
                break;
        }
    }

    #endregion

    #region room

    /// <summary>
    /// Returns false only when the device reports no network; a client not yet connected counts as
    /// true once its connect is started.
    /// </summary>
    bool EnsureConnected()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        if (client == null)
        {
            client = new Client();
        }
        if (!client.IsConnected)
        {
            client.Connect(PlayerPrefs.GetString("photonVersion", Application.version));
        }
        return true;
    }

    /// <summary>
    /// Players joining by code read all six keys back, so every created room carries them.
    /// </summary>
    Dictionary<string, object> RoomProperties(PvPGameConfig config, int filter)
    {
        return new Dictionary<string, object>
        {
            { KEY_TYPE, (int)config.pvpType },
            { KEY_BET, config.bet },
            { KEY_BET_TYPE, (int)config.betType },
            { KEY_MAX_PLAYER, config.maxPlayer },
            { KEY_MINUTES, config.matchMinutes },
            { KEY_FILTER, filter }
        };
    }

    /// <summary>
    /// Actors already in the room are added here; those joining later arrive through
    /// OnPlayerJoined.
    /// </summary>
    void OnEnteredRoom()
    {
        if (PVPController == null)
        {
            SetPhotoEventCallback(mode);
        }
        PVPController.Init(Config, client.ActorNumber);
        foreach (int actor in client.Room.Actors)
        {
            PVPController.AddActor(actor);
        }
        PVPController.ArrangeSeats();
        // A new room starts with nobody ready and no replay requests.
        readyActors.Clear();
        replayActors.Clear();
        EnterWaitingRoom();
        Notify(PvPGameFlowEvent.LoadingWaitingRoom);
    }

    /// <summary>
    /// Resets the per-round state, both for a new room and for a replay in the same room.
    /// </summary>
    void EnterWaitingRoom()
    {
        phase = Phase.WaitingRoom;
        allJoinedFired = false;
        levelReady = false;
        localLoaded = false;
        resultApplied = false;
        localLostFired = false;
        timeOver = false;
        leaderSeat = -1;
        loadedActors.Clear();
        lostActors.Clear();
        newlyDisconnected.Clear();
        waitTime = 0f;
        publishTime = -1f;
        PVPController.ArrangeSeats();
    }

    /// <summary>
    /// The phase goes to Idle whether or not a room was left, and the failed-join mark and replay
    /// wait are dropped.
    /// </summary>
    void LeaveCurrentRoom()
    {
        if (client != null && client.Room != null)
        {
            client.LeaveRoom();
        }
        phase = Phase.Idle;
        publishTime = -1f;
        joinFailed = false;
        if (PVPController != null)
        {
            PVPController.IsReplayWating = false;
        }
    }

    /// <summary>
    /// A null payload goes with codes that carry no data, such as LoadGamePlayCompleted and
    /// WinOnReachTargetFirst.
    /// </summary>
    void Send(PvPSyncDataCode code, PvPPlayerData data)
    {
        client.Send((int)code, data != null ? JsonConvert.SerializeObject(data) : null);
    }

    bool IsMaster
    {
        get { return client != null && client.IsMaster; }
    }

    /// <summary>
    /// A full room whose players all sent their data starts: the master closes it and sends the
    /// level, then every client counts down.
    /// </summary>
    void CheckRoomFull()
    {
        if (phase != Phase.WaitingRoom || client.Room == null)
        {
            return;
        }
        List<int> actors = PVPController.Actors;
        // Example: in a two-player room with actors {1, 2}, the start waits until both 1 and 2 are
        // in readyActors.
        if (actors.Count < Config.maxPlayer || actors.Any(a => !readyActors.Contains(a)))
        {
            return;
        }
        // The event fires once per round, however often the check runs.
        if (!allJoinedFired)
        {
            allJoinedFired = true;
            Notify(PvPGameFlowEvent.AllPlayerJoinedRoomDone);
        }
        if (IsMaster)
        {
            // Closing and hiding the room keeps others from joining while the level is on its way.
            client.Room.IsOpen = false;
            client.Room.IsVisible = false;
            LevelMessage message = new LevelMessage();
            message.level = listener != null ? listener.CreateLevelData() : string.Empty;
            // The key mixes the current time with the hash of the room name, so it changes from
            // one start to the next and reaches every client in the message.
            message.key = DateTime.UtcNow.Ticks ^ client.Room.Name.GetHashCode();
            PVPController.privateKey = message.key;
            client.Send((int)PvPSyncDataCode.LevelData, JsonConvert.SerializeObject(message));
            // The master is ready at once; other clients set levelReady when LevelData arrives and
            // then run this check again.
            levelReady = true;
        }
        // A client that got the level before its room looked full starts here once the last player
        // is ready.
        if (levelReady)
        {
            StartCountdown();
        }
    }

    /// <summary>
    /// Update runs START_COUNTDOWN_SECONDS one-second ticks and then calls StartLoadingGame.
    /// </summary>
    void StartCountdown()
    {
        phase = Phase.StartCountdown;
        PVPController.ArrangeSeats();
        countdown = START_COUNTDOWN_SECONDS;
        tickTimer = 0f;
        if (listener != null)
        {
            listener.ShowRandomShip();
            listener.OnDelayCountdownTick(countdown);
        }
    }

    void StopCountdown()
    {
        // Runs when a player leaves during the start countdown: the room waits again and the
        // master sends the level anew at the next full room.
        phase = Phase.WaitingRoom;
        levelReady = false;
        allJoinedFired = false;
        if (IsMaster && client.Room != null)
        {
            client.Room.IsOpen = true;
            // The room is offered to quick play again only when it has no code and is not waiting
            // for a replay.
            client.Room.IsVisible = string.IsNullOrEmpty(Config.password) && !PVPController.IsReplayWating;
        }
        if (listener != null)
        {
            // -1 tells the screen the countdown stopped.
            listener.OnDelayCountdownTick(-1);
        }
    }

    void StartLoadingGame()
    {
        phase = Phase.LoadingGame;
        phaseTime = 0f;
        waitTime = 0f;
        // Replay waiting ends as the match starts loading, so later waits and publishes treat the
        // room as a normal one.
        PVPController.IsReplayWating = false;
        PVPController.DisconnectedPlayer.Clear();
        // Each client takes the stake itself as a negative amount: a room with a 100 gold stake
        // passes -100 in gold.
        if (Config.bet > 0 && listener != null)
        {
            listener.OnSubOrAddBetEvent(-Config.bet, Config.betType);
        }
        Notify(PvPGameFlowEvent.StartLoadingGameScene);
    }

    void CheckAllLoaded()
    {
        if (phase != Phase.LoadingGame || !localLoaded)
        {
            return;
        }
        // Every actor still in the room must have loaded; OnPlayerLeft removes a leaver from the
        // actors, so nobody waits for it.
        if (PVPController.Actors.Any(a => !loadedActors.Contains(a)))
        {
            return;
        }
        phase = Phase.GameCountdown;
        countdown = GAME_COUNTDOWN_SECONDS;
        tickTimer = 0f;
        if (GameListener != null)
        {
            GameListener.OnCountDownTickEvent(countdown.ToString());
        }
    }

    /// <summary>
    /// The match clock restarts at zero, and the empty text clears the countdown on the game
    /// screen.
    /// </summary>
    void StartMatch()
    {
        phase = Phase.Playing;
        TotalMatchTime = 0;
        tickTimer = 0f;
        if (GameListener != null)
        {
            GameListener.OnCountDownTickEvent(string.Empty);
        }
        Notify(PvPGameFlowEvent.StartGame);
        NotifyPlayers(PvPRoomMonoBehaviour.DataIn.Game);
    }

    #endregion

    #region match

    int RemainSeconds
    {
        // Example: a 3-minute match after 170 ticks leaves 180 - 170 = 10 seconds; past the end
        // the value goes negative, and Update clamps it at 0.
        get { return Config.matchMinutes * 60 - TotalMatchTime; }
    }

    /// <summary>
    /// A player's data changed (or targetActor reached the last wave): the leader seat is updated
    /// and the master settles what it can.
    /// </summary>
    void OnMatchDataChanged(int targetActor)
    {
        if (phase != Phase.Playing || GameListener == null)
        {
            return;
        }
        // Only actors whose data arrived take part in the leader choice and in settling.
        List<int> present = PVPController.Actors.Where(PVPController.HasData).ToList();
        // A leader is shown only in rooms of more than two seats with at least two players holding
        // data.
        if (present.Count > 1 && Config.maxPlayer > 2)
        {
            int leader = PVPController.Best(present, GameListener);
            int seat = PVPController.SeatOf(leader);
            if (seat != leaderSeat)
            {
                leaderSeat = seat;
                GameListener.OnChangeLeaderEvent(seat);
            }
        }
        PvPPlayerData local = PVPController.LocalPlayer;
        // An opponent's claim of the last wave is turned into 0 when the game screen finds it
        // invalid against the local data.
        if (local != null && targetActor != client.ActorNumber && targetActor != 0
            && !GameListener.IsValidOpponentWinResult(PVPController.GetData(targetActor), local))
        {
            targetActor = 0;
        }
        if (local != null && !resultApplied)
        {
            // The waiting message shows while this player is out of play but not yet listed as a
            // loser.
            GameListener.ShowMsgWaitOptPlaying(PVPGameFlowController.IsOut(local) && !lostActors.Contains(client.ActorNumber));
        }
        // Only the master settles; the other clients wait for MatchResult.
        if (!IsMaster)
        {
            return;
        }
        PVPGameFlowController.Result result = PVPController.Settle(GameListener, targetActor, timeOver);
        if (result == null)
        {
            return;
        }
        // Losers already reported are removed; a result that is not final and names no new loser
        // is not sent.
        result.losers = result.losers.Where(a => !lostActors.Contains(a)).ToList();
        if (!result.final && result.losers.Count == 0)
        {
            return;
        }
        client.Send((int)PvPSyncDataCode.MatchResult, JsonConvert.SerializeObject(result));
        ApplyResult(result);
    }

    void ApplyResult(PVPGameFlowController.Result result)
    {
        // After a final result nothing more is applied, so a late or repeated message is dropped.
        if (resultApplied)
        {
            return;
        }
        foreach (int actor in result.losers)
        {
            lostActors.Add(actor);
        }
        int local = client.ActorNumber;
        // A final result starts the replay window of REPLAY_SECONDS and clears earlier replay
        // requests.
        if (result.final)
        {
            resultApplied = true;
            phase = Phase.Ended;
            tickTimer = 0f;
            countdown = REPLAY_SECONDS;
            replayActors.Clear();
            if (GameListener != null)
            {
                GameListener.ShowMsgWaitOptPlaying(false);
                GameListener.ShowMsgWaitWhileCountdownResult(false);
            }
            // A winner gets WinGame and skips the loss check below.
            if (result.winners.Contains(local))
            {
                Notify(PvPGameFlowEvent.WinGame);
                return;
            }
        }
        // A result that is not final can still make this player lose during play; LoseGame fires
        // once per round.
        if (lostActors.Contains(local) && !localLostFired)
        {
            localLostFired = true;
            if (GameListener != null)
            {
                GameListener.ShowMsgWaitOptPlaying(false);
            }
            Notify(PvPGameFlowEvent.LoseGame);
        }
    }

    #endregion

    #region realtime events

    /// <summary>
    /// Join and leave events have their own codes; every other code is read as a PvPSyncDataCode.
    /// </summary>
    void Receive(RoomEvent roomEvent)
    {
        switch (roomEvent.code)
        {
            case RoomEvent.PlayerJoined:
                OnPlayerJoined(roomEvent.sender);
                return;
            case RoomEvent.PlayerLeft:
                OnPlayerLeft(roomEvent.sender);
                return;
        }
        int sender = roomEvent.sender;
        switch ((PvPSyncDataCode)roomEvent.code)
        {
            case PvPSyncDataCode.LoadRoomCompleted:
            case PvPSyncDataCode.RoomDataChange:
            case PvPSyncDataCode.GameDataChange:
            case PvPSyncDataCode.Replay:
                if (roomEvent.code == (int)PvPSyncDataCode.GameDataChange && (phase == Phase.WaitingRoom || phase == Phase.StartCountdown))
                {
                    // A player still on the result screen of the last match.
                    break;
                }
                // The sender's data is stored for each of these codes, so ready, replay and change
                // messages all carry the sender's current data.
                PvPPlayerData data = JsonConvert.DeserializeObject<PvPPlayerData>(roomEvent.data);
                PVPController.SetData(sender, data);
                if (roomEvent.code == (int)PvPSyncDataCode.Replay)
                {
                    replayActors.Add(sender);
                    if (phase == Phase.Ended && GameListener != null)
                    {
                        GameListener.OnReplayRequest(replayActors.Count);
                    }
                    // Outside the waiting room a replay request stays in replayActors until Replay
                    // copies it.
                    if (phase == Phase.WaitingRoom)
                    {
                        readyActors.Add(sender);
                    }
                }
                if (roomEvent.code == (int)PvPSyncDataCode.LoadRoomCompleted)
                {
                    readyActors.Add(sender);
                }
                if (roomEvent.code == (int)PvPSyncDataCode.GameDataChange)
                {
                    NotifyPlayers(PvPRoomMonoBehaviour.DataIn.Game);
                    OnMatchDataChanged(0);
                }
                else if (phase == Phase.WaitingRoom)
                {
                    NotifyPlayers(PvPRoomMonoBehaviour.DataIn.Room);
                    CheckRoomFull();
                }
                break;

            // A client gets the level and key here; CheckRoomFull starts its countdown once every
            // player is ready.
            case PvPSyncDataCode.LevelData:
                LevelMessage message = JsonConvert.DeserializeObject<LevelMessage>(roomEvent.data);
                PVPController.privateKey = message.key;
                if (listener != null)
                {
                    listener.OnReceivedSyncLevelDataEvent(message.level);
                }
                levelReady = true;
                CheckRoomFull();
                break;

            case PvPSyncDataCode.LoadGamePlayCompleted:
                // A load report is stored whenever it arrives; CheckAllLoaded acts only while
                // loading.
                loadedActors.Add(sender);
                CheckAllLoaded();
                break;

            case PvPSyncDataCode.WinOnReachTargetFirst:
                OnMatchDataChanged(sender);
                break;

            case PvPSyncDataCode.MatchResult:
                // The master's settlement is applied here on every client that gets it.
                ApplyResult(JsonConvert.DeserializeObject<PVPGameFlowController.Result>(roomEvent.data));
                break;
        }
    }

    /// <summary>
    /// A newcomer during waiting gets this player's data again if this player is already ready,
    /// because it missed the earlier LoadRoomCompleted.
    /// </summary>
    void OnPlayerJoined(int actor)
    {
        PVPController.AddActor(actor);
        if (phase == Phase.WaitingRoom || phase == Phase.StartCountdown)
        {
            PVPController.ArrangeSeats();
            PvPPlayerData local = PVPController.LocalPlayer;
            if (local != null && readyActors.Contains(client.ActorNumber))
            {
                Send(PvPSyncDataCode.LoadRoomCompleted, local);
            }
        }
    }

    void OnPlayerLeft(int actor)
    {
        // The leaver is dropped from every actor set, so no wait keeps counting it.
        PvPPlayerData data = PVPController.RemoveActor(actor);
        readyActors.Remove(actor);
        loadedActors.Remove(actor);
        replayActors.Remove(actor);
        // alone means only this player is left in the room.
        bool alone = PVPController.Actors.Count == 1;
        switch (phase)
        {
            case Phase.WaitingRoom:
            case Phase.StartCountdown:
                if (phase == Phase.StartCountdown)
                {
                    StopCountdown();
                }
                else if (IsMaster && client.Room != null)
                {
                    // A waiting room that loses a player is opened to joiners again.
                    client.Room.IsOpen = true;
                }
                PVPController.ArrangeSeats();
                NotifyPlayers(PvPRoomMonoBehaviour.DataIn.Room);
                // When the last replay partner leaves, the screen is told and UpdateWaitingRoom
                // publishes the room after PUBLISH_ROOM_SECONDS.
                if (PVPController.IsReplayWating && alone && listener != null)
                {
                    listener.OnLastReplayPlayerQuit(PUBLISH_ROOM_SECONDS);
                    publishTime = 0f;
                }
                break;

            case Phase.LoadingGame:
            case Phase.GameCountdown:
                if (data != null)
                {
                    PVPController.DisconnectedPlayer.Add(data);
                }
                // With nobody left to play against, the start fails; otherwise the remaining
                // players may now all be loaded.
                if (alone)
                {
                    phase = Phase.Ended;
                    Notify(PvPGameFlowEvent.StartGameFailed);
                }
                else
                {
                    CheckAllLoaded();
                }
                break;

            // A leaver during play is recorded, shown on the game screen and may let the master
            // settle the match.
            case Phase.Playing:
                if (data != null)
                {
                    PVPController.DisconnectedPlayer.Add(data);
                    newlyDisconnected.Add(data);
                }
                NotifyPlayers(PvPRoomMonoBehaviour.DataIn.Game);
                OnMatchDataChanged(0);
                break;

            case Phase.Ended:
                if (alone && GameListener != null)
                {
                    GameListener.OnLastOptHasLeaveRoom();
                }
                break;
        }
    }

    #endregion

    #region clock

    /// <summary>
    /// Each frame checks the network, then handles every queued event, then advances the phase
    /// clock; a room left while events are handled ends the frame.
    /// </summary>
    void Update()
    {
        if (client == null || !client.IsConnected)
        {
            return;
        }
        // Losing the network drops the connection and the room; Disconnected is sent only when a
        // room was open.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            bool inRoom = client.Room != null;
            client.Disconnect();
            phase = Phase.Idle;
            if (inRoom)
            {
                Notify(PvPGameFlowEvent.Disconnected);
            }
            return;
        }
        RoomEvent roomEvent;
        while (client.Room != null && client.TryReceive(out roomEvent))
        {
            Receive(roomEvent);
        }
        if (client.Room == null)
        {
            return;
        }
        // Unscaled time keeps every clock running while the game is slowed or paused by timeScale.
        float delta = Time.unscaledDeltaTime;
        switch (phase)
        {
            case Phase.WaitingRoom:
                UpdateWaitingRoom(delta);
                break;
            case Phase.StartCountdown:
                // Example: with START_COUNTDOWN_SECONDS 5 the screen shows 5 at the start, then 4,
                // 3, 2 and 1 on the next ticks, and the fifth tick loads the match.
                if (Tick(delta))
                {
                    countdown--;
                    if (countdown > 0)
                    {
                        if (listener != null)
                        {
                            listener.OnDelayCountdownTick(countdown);
                        }
                    }
                    else
                    {
                        StartLoadingGame();
                    }
                }
                break;
            case Phase.LoadingGame:
                phaseTime += delta;
                // Once this player loaded, only its wait for the others is timed; before that, its
                // own load is timed from the start of the phase.
                if (localLoaded)
                {
                    waitTime += delta;
                    if (waitTime >= WAIT_OPPONENT_LOADING_SECONDS)
                    {
                        phase = Phase.Ended;
                        Notify(PvPGameFlowEvent.WaitOptLoadingTimeOut);
                    }
                }
                else if (phaseTime >= LOAD_GAME_SECONDS)
                {
                    phase = Phase.Ended;
                    Notify(PvPGameFlowEvent.LoadGamePlayFaildCauseTimeOut);
                }
                break;
            case Phase.GameCountdown:
                if (Tick(delta))
                {
                    countdown--;
                    if (countdown > 0)
                    {
                        if (GameListener != null)
                        {
                            GameListener.OnCountDownTickEvent(countdown.ToString());
                        }
                    }
                    else
                    {
                        StartMatch();
                    }
                }
                break;
            case Phase.Playing:
                if (Tick(delta))
                {
                    // The match time of the local data stops counting once this player is out.
                    TotalMatchTime++;
                    PvPPlayerData local = PVPController.LocalPlayer;
                    if (local != null && !PVPGameFlowController.IsOut(local))
                    {
                        local.matchTime = TotalMatchTime;
                    }
                    // A matchMinutes of 0 runs without a match clock.
                    if (Config.matchMinutes > 0 && GameListener != null)
                    {
                        int remain = Mathf.Max(0, RemainSeconds);
                        GameListener.OnCountDownEndMatchTickEvent(remain.ToString());
                        if (remain > 0 && remain <= ENDING_COUNTDOWN_SECONDS)
                        {
                            GameListener.OnCountDownEndingMatchTickEvent(remain.ToString());
                        }
                        // At zero the clock ends the match once: timeOver lets the master settle
                        // by time.
                        if (remain == 0 && !timeOver)
                        {
                            timeOver = true;
                            GameListener.ShowMsgWaitWhileCountdownResult(true);
                            OnMatchDataChanged(0);
                        }
                    }
                }
                break;
            case Phase.Ended:
                // Example: with REPLAY_SECONDS 15 the ticks show 14 down to 0, ReplayTimeOut fires
                // at 0, and one more tick takes countdown to -1, which stops the clock.
                if (resultApplied && countdown >= 0 && Tick(delta))
                {
                    countdown--;
                    if (GameListener != null && countdown >= 0)
                    {
                        GameListener.OnReplayDelayCountdownTick(countdown);
                    }
                    if (countdown == 0)
                    {
                        Notify(PvPGameFlowEvent.ReplayTimeOut);
                    }
                }
                break;
        }
    }

    void UpdateWaitingRoom(float delta)
    {
        // After the publish delay the room stops being a replay room and, if it has no code, is
        // offered to quick play again.
        if (publishTime >= 0f)
        {
            publishTime += delta;
            if (publishTime >= PUBLISH_ROOM_SECONDS)
            {
                publishTime = -1f;
                PVPController.IsReplayWating = false;
                ItemManager.isReplayPvP = false;
                if (IsMaster)
                {
                    client.Room.IsOpen = true;
                    client.Room.IsVisible = string.IsNullOrEmpty(Config.password);
                }
                if (listener != null)
                {
                    listener.OnPublishRoomToFindOtherPlayer();
                }
            }
        }
        // Replay rooms and clan 1-vs-1 rooms give up on opponents after WAIT_OPPONENT_SECONDS, and
        // WaitOptReplayTimeOut fires again each time the wait runs out.
        if (PVPController.IsReplayWating || Config.pvpType == PVPType.PvP1vs1Clan)
        {
            waitTime += delta;
            if (waitTime >= WAIT_OPPONENT_SECONDS)
            {
                waitTime = 0f;
                Notify(PvPGameFlowEvent.WaitOptReplayTimeOut);
            }
        }
    }

    /// <summary>
    /// True once a second of the phase clock passed.
    /// </summary>
    bool Tick(float delta)
    {
        // Time past a second is kept, so a frame longer than a second reports one tick now and the
        // rest on later frames.
        tickTimer += delta;
        if (tickTimer >= 1f)
        {
            tickTimer -= 1f;
            return true;
        }
        return false;
    }

    IEnumerator IDelayCallback(float delay, Action callback)
    {
        yield return new WaitForSecondsRealtime(delay);
        callback();
    }

    /// <summary>
    /// The connection closes together with the handler.
    /// </summary>
    void OnDestroy()
    {
        if (client != null)
        {
            client.Disconnect();
        }
    }

    #endregion
}

/// <summary>
/// Which match rules PvPGameFlowHandler uses: every player for themself, or two teams of two.
/// </summary>
public enum PVPMode
{
    PVPSingle = 0,
    /// <summary>
    /// Only PVPTeam picks the team controller in SetPhotoEventCallback; any other value uses
    /// PVPGameFlowController.
    /// </summary>
    PVPTeam = 1
}
