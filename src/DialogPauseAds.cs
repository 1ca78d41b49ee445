using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The short pause after a revive is paid for: the game waits, counting down, and then the ship
/// comes back (GameManager.Relife); the resume button skips the wait.
/// </summary>
public class DialogPauseAds : ABIPlugins.SingletonPopup<DialogPauseAds>
{
    public Button btnResume;
    public Text txtCount;
    public int countSecond = 3;

    private bool isResumed;

    private void Start()
    {
        if (btnResume != null)
        {
            btnResume.onClick.AddListener(ClickResume);
        }
    }

    private void OnEnable()
    {
        isResumed = false;
        GAMESTATE.isPauseAds = true;
        StartCoroutine(CountDown());
    }

    private void OnDisable()
    {
        GAMESTATE.isPauseAds = false;
    }

    private IEnumerator CountDown()
    {
        for (int i = countSecond; i > 0; i--)
        {
            if (txtCount != null)
            {
                txtCount.text = i.ToString();
            }
            yield return new WaitForSecondsRealtime(1f);
        }
        ClickResume();
    }

    public void ClickResume()
    {
        if (isResumed)
        {
            return;
        }
        isResumed = true;
        Hide();
        Time.timeScale = 1f;
        GameManager.Instance.Relife();
    }
}
