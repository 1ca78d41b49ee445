using System;
using System.Collections;
using GoogleMobileAds.Api;

/// <summary>
/// Shows the ads of the ad network: a rewarded video runs its reward once it has been watched; an
/// interstitial runs its callback once it is closed. Each ad is asked for again after it is shown.
/// </summary>
public class AdmobManager : Singleton<AdmobManager>
{
    private readonly InterstitialAd interstitial = new InterstitialAd();
    private readonly RewardedAd rewardedVideo = new RewardedAd();
    private IEnumerator onRewarded;
    private Action onClosed;

    private void Awake()
    {
        interstitial.OnAdClosed += delegate
        {
            interstitial.LoadAd();
            if (onClosed != null)
            {
                onClosed();
            }
        };
        rewardedVideo.OnUserEarnedReward += delegate
        {
            StartCoroutine(onRewarded);
        };
        rewardedVideo.OnAdClosed += delegate
        {
            rewardedVideo.LoadAd();
        };
        interstitial.LoadAd();
        rewardedVideo.LoadAd();
    }

    public bool IsInterAvailable
    {
        get { return interstitial.IsLoaded(); }
    }

    public bool IsRewardVideoAvailable
    {
        get { return rewardedVideo.IsLoaded(); }
    }

    public void ShowVideo(IEnumerator onRewarded)
    {
        this.onRewarded = onRewarded;
        rewardedVideo.Show();
    }

    public void ShowInterstitial(Action onClosed)
    {
        this.onClosed = onClosed;
        interstitial.Show();
    }

    public AdShowHandler handler = new AdShowHandler();
}
