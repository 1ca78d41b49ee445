/// <summary>
/// Presence a chat user shows to the others.
/// </summary>
public enum ChatUserState
{
    Offline = 0,
    Online = 1,
    Playing = 2
}
