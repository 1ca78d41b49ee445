using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The seconds left to take the Save Me offer, counted in real time (the game may be paused). At
/// zero onTimeOut runs, which gives the revive up.
/// </summary>
public class CountDownNumber : MonoBehaviour
{
    public Text txtNumber;
    public int totalSecond = 5;
    public UnityEvent onTimeOut = new UnityEvent();

    private float remain;
    private bool isCounting;

    private void OnEnable()
    {
        remain = totalSecond;
        isCounting = true;
        Show();
    }

    private void Update()
    {
        if (!isCounting)
        {
            return;
        }
        remain -= Time.unscaledDeltaTime;
        Show();
        if (remain <= 0f)
        {
            isCounting = false;
            onTimeOut.Invoke();
        }
    }

    private void Show()
    {
        if (txtNumber != null)
        {
            txtNumber.text = Mathf.CeilToInt(Mathf.Max(remain, 0f)).ToString();
        }
    }

    public void StopCount()
    {
        isCounting = false;
    }

    public void ResumeCount()
    {
        isCounting = remain > 0f;
    }
}
