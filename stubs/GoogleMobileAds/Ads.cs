// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad network: no ad is fetched
// and nothing reaches the network. An ad asked for is loaded at once; shown, it covers the screen
// (an object of its own) until it has played to its end on the next frame, then reports it: a
// rewarded ad is watched and earns its reward, and every ad then closes.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>A full-screen ad, shown once for each load.</summary>
    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public bool IsLoaded()
        {
            return loaded;
        }

        public void LoadAd()
        {
            loaded = true;
        }

        /// <summary>Plays the loaded ad to its end; an ad not loaded shows nothing.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            GameObject screen = new GameObject("Ad");
            UnityEngine.Object.DontDestroyOnLoad(screen);
            screen.AddComponent<AdScreen>().StartCoroutine(AdScreen.Play(screen, Ended));
        }

        protected virtual void Ended()
        {
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    /// <summary>A video ad whose reward is earned by watching it to its end.</summary>
    public class RewardedAd : InterstitialAd
    {
        public event EventHandler<EventArgs> OnUserEarnedReward;

        protected override void Ended()
        {
            if (OnUserEarnedReward != null) OnUserEarnedReward(this, EventArgs.Empty);
            base.Ended();
        }
    }

    /// <summary>The ad on the screen while it plays.</summary>
    class AdScreen : MonoBehaviour
    {
        internal static IEnumerator Play(GameObject screen, Action ended)
        {
            yield return null;
            Destroy(screen);
            ended();
        }
    }
}
