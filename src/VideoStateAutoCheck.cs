/*
 * Keeps a button's interactable state in step with reward-video availability and reports analytics
 * for it. OnEnable logs that the button was shown, tagged "Enable" or "Disable" from current
 * availability, then starts a loop that rechecks availability every 0.1 seconds. OnDisable and
 * DisableAutoCheck stop that loop. Clicks report a watch event for videoPlace.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Property for RewardVideo button.
/// </summary>
public class VideoStateAutoCheck : MonoBehaviour {
	public VideoPlace videoPlace;
	private Button button;
	private Coroutine mIRefreshButtonState;

	private void Awake() {
		button = GetComponent<Button>();

		if (null != button) {
			button.onClick.AddListener(() => {
				OnWatchVideo();
			});
		}
	}

	/// <summary>
	/// Stops polling so the button stays non-interactable; enabling the object again restarts the
	/// loop through OnEnable.
	/// </summary>
	public void DisableAutoCheck() {
		button.interactable = false;

		if (null != mIRefreshButtonState) {
			StopCoroutine(mIRefreshButtonState);
		}
	}

	private void OnEnable() {
		Singleton<AnalysticManager>.Instance.ShowVideoButton(videoPlace, TSingleton<AdmobManager>.Instance.IsRewardVideoAvailable ? "Enable" : "Disable");
		mIRefreshButtonState = this.StartCoroutine(IRefreshButtonState());
	}

	private void OnDisable() {
		if (null != mIRefreshButtonState) {
			StopCoroutine(mIRefreshButtonState);
		}
	}

	#region async
	private IEnumerator IRefreshButtonState() {
		while (true) {
			yield return new WaitForSeconds(0.1f);

			if (null != button) {
				button.interactable = TSingleton<AdmobManager>.Instance.IsRewardVideoAvailable;
			} else {
				Debug.LogError("Not found Button components");
			}
		}
	}
	#endregion

	private void OnWatchVideo() {
        Singleton<AnalysticManager>.Instance.WatchVideo(videoPlace);
	}
}
