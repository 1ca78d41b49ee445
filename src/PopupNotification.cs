/// <summary>
/// A clan notice popup; it adds no behaviour of its own over PopupClan.
/// </summary>
public class PopupNotification : PopupClan
{
}
