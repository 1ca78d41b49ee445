/// <summary>
/// What a PvP room is for: size, stake, kind of match, the room code of a private room and the
/// filters quick play matches on. The joiner of a room by code takes the stake and kind from the
/// room.
/// </summary>
public class PvPGameConfig
{
    public int maxPlayer;
    public int bet;
    public BetType betType;
    /// <summary>Room code of a private room; empty for quick play.</summary>
    public string password;
    public PVPType pvpType;
    /// <summary>Length of the match in minutes.</summary>
    public int matchMinutes;
    /// <summary>Match filters in the order quick play tries them (CP bands, arena index, clan).</summary>
    public int[] roomFilters = new int[0];

    public static PvPGameConfig CreateGameConfig(int maxPlayer, int bet, BetType betType, string password, PVPType pvpType, int matchMinutes)
    {
        PvPGameConfig config = new PvPGameConfig();
        config.maxPlayer = maxPlayer;
        config.bet = bet;
        config.betType = betType;
        config.password = password ?? string.Empty;
        config.pvpType = pvpType;
        config.matchMinutes = matchMinutes;
        return config;
    }
}
