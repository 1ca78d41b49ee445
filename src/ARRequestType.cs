/// <summary>
/// The calls of the analytics server, sent as the type of an ARBaseRequest.
/// </summary>
public enum ARRequestType
{
    FIRST_OPEN,
    SESSION_START,
    USER_ENGAGEMENT,
    USER_RETENTION,
    USER_ACTIVITY,
}
