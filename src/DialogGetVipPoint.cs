using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// Tells the player how many VIP points a purchase gave.
/// </summary>
public class DialogGetVipPoint : SingletonPopup<DialogGetVipPoint>
{
    public Text txtVipPoint;
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show(int vipPoint)
    {
        txtVipPoint.text = "+" + vipPoint;
        Show(null, true);
    }
}
