/// <summary>
/// Takes turns between the two kinds of ad: each call answers the other kind than the call before,
/// starting with an AdMob interstitial.
/// </summary>
public class AdShowHandler
{
    private AdShowAction lastAction = AdShowAction.Ad;

    public AdShowAction GetNextAdShowAction()
    {
        lastAction = lastAction == AdShowAction.Ad ? AdShowAction.AdmobShow : AdShowAction.Ad;
        return lastAction;
    }
}
