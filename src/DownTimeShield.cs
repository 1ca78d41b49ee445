using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The time left on the shield booster, counting down from timeShield while it shows.
/// </summary>
public class DownTimeShield : MonoBehaviour
{
    public float timeShield = 10f;
    public Text txtTime;
    public Image imgFill;

    private float startTime;

    private void OnEnable()
    {
        startTime = Time.time;
    }

    private void Update()
    {
        float remain = Mathf.Max(timeShield - (Time.time - startTime), 0f);
        if (txtTime != null)
        {
            txtTime.text = Mathf.CeilToInt(remain).ToString();
        }
        if (imgFill != null)
        {
            imgFill.fillAmount = timeShield > 0f ? remain / timeShield : 0f;
        }
    }
}
