/// <summary>
/// The names of the events FiBAnalytic sends to Firebase Analytics.
/// </summary>
public enum GameEvent
{
}
