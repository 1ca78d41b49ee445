/// <summary>
/// What the ad handler shows next when the player leaves a result screen: an AdMob interstitial,
/// or the game's own ad (an in-app offer).
/// </summary>
public enum AdShowAction
{
    AdmobShow,
    Ad,
}
