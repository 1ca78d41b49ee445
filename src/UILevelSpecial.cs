using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup of a special level (ship levels, or ship skin levels when ItemManager.isSpecialSkin
/// is on): it names the mission and Play starts it in the campaign scene. Special level n is flown
/// with ship n.
/// </summary>
public class UILevelSpecial : ABIPlugins.SingletonPopup<UILevelSpecial>
{
    public Text txtMission;
    public Button btnPlay;
    public Button btnClose;

    private int level;

    private void Start()
    {
        if (btnPlay != null)
        {
            btnPlay.onClick.AddListener(ClickPlay);
        }
        if (btnClose != null)
        {
            btnClose.onClick.AddListener(ClickClose);
        }
    }

    public void Show(int level)
    {
        this.level = level;
        if (txtMission != null)
        {
            txtMission.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_mission, (ItemManager.isSpecialSkin ? "SS" : "S") + level);
        }
        base.Show();
    }

    public void ClickPlay()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ItemManager.isSpecialMode = true;
        ItemManager.isSpecialDrone = false;
        ItemManager.levelSpecial = level;
        ItemManager.startShip = level - 1;
        GameManager.levelScene = level;
        Hide();
        Singleton<WaitScene>.Instance.LoadScene("Loading");
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }
}
