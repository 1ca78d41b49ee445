/// <summary>
/// Called when a countdown reaches its end.
/// </summary>
public delegate void TimeOutEvent();
