/*
 * Holds references to one quest row's UI parts; when ItemManager.isIpad is set, Start resizes the
 * row, the progress bar and the name text to fixed sizes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuestItem : MonoBehaviour
{
    public RectTransform rectQuest;
    public RectTransform rectProgress;
    public Text txtNameQuest, txtClaim;
    public Button btnClaim;
    public Image imgProgress;
    public Animator animClaim;

    private void Start()
    {
        if (ItemManager.isIpad)
        {
            rectQuest.sizeDelta = new Vector2(940, 100);
            rectProgress.sizeDelta = new Vector2(600, 12);
            txtNameQuest.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 57);
        }
    }
}
