/// <summary>
/// The tab shown on the clan home screen; the int value minus one indexes the tab lists of
/// ClanHomeManager, and None (0) is the state before any tab is opened.
/// </summary>
public enum ClanState
{
    None,
    MyClan,
    Search,
    Clans,
}
