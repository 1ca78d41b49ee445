/// <summary>
/// Kind of PvP match a room is for. Quick play only pairs rooms of the same kind; "Super" and
/// "Crazy" are the full-skill variants, "Random" the random-ship ones.
/// </summary>
public enum PVPType
{
    PvP1vs1 = 0,
    PvP1vs1Chat = 1,
    PvP1vs1Clan = 2,
    PvP1vs1Super = 3,
    PVP1vs1ClanTour = 4,
    PVP1vs1Random = 5,
    PvP1vs3 = 6,
    PvP1vs3Super = 7,
    PVP1vs3Random = 8,
    PvP2vs2 = 9,
    PvP2vs2Super = 10,
    PvP2vs2Crazy = 11,
    PVPArena = 12
}
