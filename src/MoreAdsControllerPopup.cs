/// <summary>
/// The "more games" popup that promotes the publisher's other games; the daily social quest
/// opens it.
/// </summary>
public class MoreAdsControllerPopup : SingletonPopup<MoreAdsControllerPopup>
{
}
