using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the ads. A rewarded video completes when shown and then runs its reward; an
/// interstitial closes and then runs its callback.
/// </summary>
public class AdmobManager : Singleton<AdmobManager>
{
    public bool IsInterAvailable
    {
        get { return true; }
    }

    public bool IsRewardVideoAvailable
    {
        get { return true; }
    }

    public void ShowVideo(IEnumerator onRewarded)
    {
        StartCoroutine(onRewarded);
    }

    public void ShowInterstitial(Action onClosed)
    {
        if (onClosed != null)
        {
            onClosed();
        }
    }

    public AdShowHandler handler = new AdShowHandler();
}
