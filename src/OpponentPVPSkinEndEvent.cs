/// <summary>
/// An opponent's ship skin skill ended (PVPPlayerInGame).
/// </summary>
public delegate void OpponentPVPSkinEndEvent(int ship);
