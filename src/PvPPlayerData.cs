using Newtonsoft.Json;

/// <summary>
/// One player of a PvP room as the other players see it: profile shown in the waiting room and the
/// live match state (wave, lives, ship, chat and replay wishes). Sent through the realtime room as
/// json; the last two fields are set by each client for its own screen and are not sent.
/// </summary>
public class PvPPlayerData
{
    public string id;
    public string name;
    public string countryCode;
    public int cp;
    public int pvpPoint;
    public int winPercent;
    public int winPoint;
    public int vip;

    public string clanName;
    public int clanAvatar;
    public int clanAvatarVip;

    public int arenaWin;
    public int arenaRemainHeart;

    public int ownedShip;
    public int shipSkill;
    public int[] unlockedShips;

    public int life;
    public bool isDefeat;
    public int wave;
    public int waveTime;
    /// <summary>Seconds this player has played since the match started.</summary>
    public int matchTime;
    public bool isSuperWingPVP;

    public string chatSenderID;
    public int chatCode;
    public bool chatAfterMacth;
    public bool replayAfterMath;
    /// <summary>The player came back to the room to play again.</summary>
    public bool isReplay;

    [JsonIgnore]
    public bool isLocalPlayer;
    /// <summary>Seat on this client's screen: 0 is the local player; in team play 0 and 1 are the local team.</summary>
    [JsonIgnore]
    public int localPosIndex;

    public PvPPlayerData Clone()
    {
        PvPPlayerData copy = (PvPPlayerData)MemberwiseClone();
        if (unlockedShips != null)
        {
            copy.unlockedShips = (int[])unlockedShips.Clone();
        }
        return copy;
    }
}
