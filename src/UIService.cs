using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// The home screen's service popup (invite friends, support). Closing it brings the home avatar
/// back.
/// </summary>
public class UIService : SingletonPopup<UIService>
{
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(ClickClose);
    }

    public void Show()
    {
        Show(null, true);
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(() =>
        {
            if (ItemManager.isHome)
            {
                Singleton<HomeController>.Instance.CheckShowAvatar(true);
            }
        });
    }
}
