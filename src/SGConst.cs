/// <summary>
/// Constants of the cloud save.
/// </summary>
public static class SGConst
{
    /// <summary>Seconds between two batch uploads of the save data.</summary>
    public const int ONLINE_SYNC_DURATION_IN_SECONDS = 300;
}
