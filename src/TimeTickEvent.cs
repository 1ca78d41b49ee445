/// <summary>
/// Called each second of a countdown with the time left, formatted hh:mm:ss.
/// </summary>
public delegate void TimeTickEvent(string data);
