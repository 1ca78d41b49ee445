/// <summary>
/// A chat user: id and shown name. The sender id other players know them by carries both, the
/// name first ("name#id").
/// </summary>
public class ChatUserData
{
    public const char SEPARATOR = '#';

    public string id;
    public string name;

    public string SenderID
    {
        get { return name + SEPARATOR + id; }
    }

    /// <summary>
    /// The local player as a chat user, under the name given.
    /// </summary>
    public static ChatUserData Create(string name)
    {
        string id = string.Empty;
        FiBPvPLeaderBoard.GetOrRandomUserId(ref id);
        ChatUserData data = new ChatUserData();
        data.id = id;
        data.name = name;
        return data;
    }

    public static ChatUserData Parse(string senderId)
    {
        ChatUserData data = new ChatUserData();
        int index = senderId.LastIndexOf(SEPARATOR);
        data.name = index < 0 ? senderId : senderId.Substring(0, index);
        data.id = index < 0 ? string.Empty : senderId.Substring(index + 1);
        return data;
    }
}
