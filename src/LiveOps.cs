using System;

/// <summary>
/// A live-ops offer sold for crystals: its id (1-based, the entry of UILiveOps.listLiveOps), its
/// price, the key that marks it bought and the key of the ship it needs.
/// </summary>
[Serializable]
public class LiveOps
{
    public int id;
    public int price;
    public string reference = string.Empty;
    public string referenceShip = string.Empty;
}
