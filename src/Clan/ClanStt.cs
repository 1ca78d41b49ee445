namespace Clan
{
    /// <summary>
    /// The status codes of the clan server's answers; SUCCESS is 0.
    /// </summary>
    public enum ClanStt
    {
        SUCCESS,
        NOT_FOUND,
        FAILED,
        NOT_ENOUGH_GOLD,
    }
}
