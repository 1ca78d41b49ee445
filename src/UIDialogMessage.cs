using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// Shows the server's message to the player; once read it is no longer pending.
/// </summary>
public class UIDialogMessage : SingletonPopup<UIDialogMessage>
{
    public Text txtContent;
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(ClickClose);
    }

    public void Show(string content)
    {
        txtContent.text = content;
        Show(null, true);
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        GAMESTATE.IsMessage = 0;
        Hide();
    }
}
