using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// Explains how VIP points are earned (every purchase adds them) and what the VIP levels give.
/// </summary>
public class UIDialogHelpVip : SingletonPopup<UIDialogHelpVip>
{
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show()
    {
        Show(null, true);
    }
}
