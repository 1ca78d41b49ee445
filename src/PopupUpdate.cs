using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player a newer version of the game is out, with the server's message; the update
/// button opens the store page.
/// </summary>
public class PopupUpdate : SingletonPopup<PopupUpdate>
{
    public Text txtMessage;
    public Button btnUpdate;
    public Button btnClose;
    public string urlStore;

    void Start()
    {
        btnUpdate.onClick.AddListener(ClickUpdate);
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show(string message)
    {
        txtMessage.text = message;
        Show(null, true);
    }

    public void ClickUpdate()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Application.OpenURL(urlStore);
        Hide();
    }
}
