namespace ChatRoom
{
    /// <summary>
    /// The chat channel a private match invitation came from.
    /// </summary>
    public class ChannelData
    {
    }
}
