/// <summary>
/// What PvPGameFlowHandler tells the room and match screens (OnGameFlowEvent).
/// </summary>
public enum PvPGameFlowEvent
{
    /// <summary>A room was entered: the waiting-room scene is to be loaded.</summary>
    LoadingWaitingRoom,
    /// <summary>Every seat of the room holds a player.</summary>
    AllPlayerJoinedRoomDone,
    /// <summary>The start countdown ended: the match scene is to be loaded.</summary>
    StartLoadingGameScene,
    /// <summary>Every player loaded the match: play starts.</summary>
    StartGame,
    /// <summary>The opponents left before the match could start.</summary>
    StartGameFailed,
    WinGame,
    LoseGame,
    /// <summary>The room with the code does not exist, is full or already playing.</summary>
    JoinRoomFailed,
    /// <summary>The connection to the realtime server was lost.</summary>
    Disconnected,
    /// <summary>The match ended while the game was in the background.</summary>
    MatchEndedWhileInBackground,
    /// <summary>An opponent did not finish loading the match in time.</summary>
    WaitOptLoadingTimeOut,
    /// <summary>This player did not finish loading the match in time.</summary>
    LoadGamePlayFaildCauseTimeOut,
    /// <summary>No opponent came to the room (or back for a replay) in time.</summary>
    WaitOptReplayTimeOut,
    /// <summary>The time to ask for a replay after a match ran out.</summary>
    ReplayTimeOut
}
