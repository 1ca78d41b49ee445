/*
 * Shows a lucky-reward popup with an icon and an amount, then hides it three seconds later through
 * Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIShipTalk : MonoBehaviour
{
    public static UIShipTalk instance;

    [Header("ShipTalk")]
    public GameObject popupTalk;
    public Text txtValueLucky;
    public Image imgIconLucky;
    public Sprite[] sprLucky;

    void Awake()
    {
        instance = this;
    }

    public void ShowTalk(int indexLucky, int valueLucky)
    {
        popupTalk.SetActive(true);

        // Exactly 1 reads "x1"; any other amount is grouped, e.g. 2500 reads "2,500".
        if(valueLucky == 1)
        {
            txtValueLucky.text = "x" + valueLucky.ToString();
        } else
        {
            txtValueLucky.text = valueLucky.ToString("n0");
        }
        
        imgIconLucky.sprite = sprLucky[indexLucky];

        // Each call schedules its own hide by name; a hide scheduled by an earlier call still
        // runs.
        Invoke("HidePopupTalk", 3);
    }

    void HidePopupTalk()
    {
        popupTalk.SetActive(false);
    }
}
