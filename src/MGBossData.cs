using System;
using System.Collections.Generic;

/// <summary>
/// The shared state of a boss in a multiplayer boss fight: its total hp and the state of each of
/// its modules.
/// </summary>
[Serializable]
public class MGBossData
{
    public long totalHP;
    public List<MGModuleData> moduleDatas = new List<MGModuleData>();
}
