/// <summary>
/// Codes of the events that PvP clients send each other through the realtime room. The game fires
/// the first ones (FireGameEvent); the others are the handler's own messages.
/// </summary>
public enum PvPSyncDataCode
{
    /// <summary>The waiting-room screen is ready: the local player data is sent.</summary>
    LoadRoomCompleted = 1,
    /// <summary>A player's data changed in the waiting room.</summary>
    RoomDataChange = 2,
    /// <summary>A player's data changed during the match.</summary>
    GameDataChange = 3,
    /// <summary>The match scene finished loading.</summary>
    LoadGamePlayCompleted = 4,
    /// <summary>The player cleared the last wave first.</summary>
    WinOnReachTargetFirst = 5,
    /// <summary>The master's generated level (json) and the match id.</summary>
    LevelData = 10,
    /// <summary>The master settled the match: the ids of the winners.</summary>
    MatchResult = 11,
    /// <summary>A player asks to play again in the same room.</summary>
    Replay = 12
}
