using UnityEngine.UI;

/// <summary>
/// Asks the player to log in with Facebook before a feature that needs it; a login closes it.
/// </summary>
public class PopupLoginFB : SingletonPopup<PopupLoginFB>
{
    public Button btnLogin;
    public Button btnClose;

    private void Start()
    {
        btnLogin.onClick.AddListener(Login);
        btnClose.onClick.AddListener(() => Hide());
    }

    void Login()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        FBManager.Instance.OnLoginClick(delegate (bool success)
        {
            if (success)
            {
                Hide();
            }
        });
    }
}
