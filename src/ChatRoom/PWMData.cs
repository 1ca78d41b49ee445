namespace ChatRoom
{
    /// <summary>
    /// A private match invitation received in chat.
    /// </summary>
    public class PWMData
    {
    }
}
