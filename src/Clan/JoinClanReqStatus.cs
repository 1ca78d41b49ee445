namespace Clan
{
    /// <summary>
    /// Where a join request (or a clan battle request) stands.
    /// </summary>
    public enum JoinClanReqStatus
    {
        PENDING,
        APPROVED,
        REJECTED,
    }
}
