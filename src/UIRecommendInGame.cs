using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ship suggestion on the campaign end screen: the suggested ship's picture, and a button that
/// opens the upgrade screen on it.
/// </summary>
public class UIRecommendInGame : MonoBehaviour
{
    public GameObject panelRecommend;
    public Image imgShip;
    /// <summary>
    /// The ship pictures, by ship number - 1.
    /// </summary>
    public Sprite[] sprShips;
    public Button btnGo;

    private int ship;

    private void Start()
    {
        if (btnGo != null)
        {
            btnGo.onClick.AddListener(ClickGo);
        }
    }

    public void ShowRecommend(int ship)
    {
        this.ship = ship;
        if (imgShip != null && sprShips != null && ship >= 1 && ship <= sprShips.Length)
        {
            imgShip.sprite = sprShips[ship - 1];
        }
        panelRecommend.SetActive(true);
    }

    private void ClickGo()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ItemManager.shipRecommend = ship;
        Singleton<WaitScene>.Instance.LoadScene("Upgrade");
    }
}
