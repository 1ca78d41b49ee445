/// <summary>
/// The kind of social account a player signs in with; the data tool's account dropdown lists them
/// in this order after its empty first entry.
/// </summary>
public enum AccountType
{
    None = 0,
    Facebook = 1,
    Google = 2,
    GameCenter = 3
}
