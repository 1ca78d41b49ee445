/// <summary>
/// An opponent started the super wing (PVPPlayerInGame).
/// </summary>
public delegate void OpponentPVPSuperWingStartEvent(int playerPosIndex);
