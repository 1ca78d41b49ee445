/// <summary>
/// An opponent started a ship skin skill (PVPPlayerInGame).
/// </summary>
public delegate void OpponentPVPSkinStartEvent(int playerPosIndex, int ship);
