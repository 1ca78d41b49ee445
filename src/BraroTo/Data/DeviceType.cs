namespace BraroTo.Data
{
    /// <summary>
    /// The platform a save-game request comes from.
    /// </summary>
    public enum DeviceType
    {
        Android = 0,
        IOS = 1
    }
}
