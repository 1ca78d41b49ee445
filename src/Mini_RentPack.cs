using System;

/// <summary>
/// A ship rental offer: the ship it rents (index) and the key that marks it rented. Saved as JSON
/// while the rental runs.
/// </summary>
[Serializable]
public class Mini_RentPack
{
    public string _reference = string.Empty;
    public int index;
}
