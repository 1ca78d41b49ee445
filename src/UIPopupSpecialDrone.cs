using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup of a drone mission (index from 0): its three modes open one after the other, each
/// once the one before is won, and Play starts the chosen mode in the campaign scene.
/// </summary>
public class UIPopupSpecialDrone : ABIPlugins.SingletonPopup<UIPopupSpecialDrone>
{
    public Text txtMission;
    /// <summary>
    /// The play button of each mode: medium, hard and crazy.
    /// </summary>
    public Button[] btnModes;
    public Button btnClose;

    private int index;

    private void Start()
    {
        if (btnModes != null)
        {
            for (int i = 0; i < btnModes.Length; i++)
            {
                int mode = i;
                btnModes[i].onClick.AddListener(() => ClickPlay(mode));
            }
        }
        if (btnClose != null)
        {
            btnClose.onClick.AddListener(ClickClose);
        }
    }

    public void Show(int index)
    {
        this.index = index;
        int passed = Singleton<ItemManager>.Instance.GetPassDroneSpecial(index + 1);
        if (txtMission != null)
        {
            txtMission.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_mission, "D" + (index + 1));
        }
        if (btnModes != null)
        {
            for (int i = 0; i < btnModes.Length; i++)
            {
                btnModes[i].interactable = i <= passed;
            }
        }
        base.Show();
    }

    public void ClickPlay(int mode)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (mode > Singleton<ItemManager>.Instance.GetPassDroneSpecial(index + 1))
        {
            return;
        }
        ItemManager.isSpecialMode = true;
        ItemManager.isSpecialDrone = true;
        ItemManager.isSpecialSkin = false;
        ItemManager.levelDroneSpecial = index + 1;
        ItemManager.droneSpecialMode = mode;
        GameManager.levelScene = index + 1;
        Hide();
        Singleton<WaitScene>.Instance.LoadScene("Loading");
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }
}
