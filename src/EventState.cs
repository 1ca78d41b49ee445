/// <summary>
/// Phase of a tournament round at a given time: before its start, being played, paying out
/// its rewards, or over.
/// </summary>
public enum EventState
{
    Coming,
    OnGoing,
    OnRewarding,
    Ended
}
