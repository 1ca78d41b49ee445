using System;

/// <summary>
/// The shared state of one boss module in a multiplayer boss fight: which module (its moduleId) and
/// its current hp.
/// </summary>
[Serializable]
public class MGModuleData
{
    public string id;
    public float hp;
}
