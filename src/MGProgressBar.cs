/*
 * Shows a fill amount as an image fill and, when a text is assigned, as a whole percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class MGProgressBar : MonoBehaviour
{
    public Image imgFill;
    public Text txtPercentage;

    public float progress
    {
        get{
            return imgFill.fillAmount;
        }
        set{
            // Values are clamped to 0..1 and the percentage is rounded up, so 0.431 shows 44% and
            // 0.001 shows 1%.
            imgFill.fillAmount = Mathf.Clamp(value, 0f, 1f);
            if(txtPercentage != null)
            {
                txtPercentage.text = Mathf.CeilToInt(imgFill.fillAmount * 100).ToString() + "%";
            }
        }
    }
}
