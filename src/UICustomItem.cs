using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup before a match: it holds the difficulty chooser of a campaign level
/// (ConfigDifficulCampaign, which starts the level) or the start button of endless mode, and the
/// boosters to take along (DialogItemManager shows them). A booster taken here leaves the stock at
/// once; closing the popup without playing gives it back (DialogItemManager does that).
/// </summary>
public class UICustomItem : ABIPlugins.SingletonPopup<UICustomItem>
{
    public GameObject panelCampaign;
    public GameObject panelEndless;
    public Button btnPlayEndless;
    public Button btnClose;
    public Button btnLife;
    public Button btnPowerUp;
    public Button btnSuper;
    public Button btnBoom;
    public Button btnShield;

    private bool isEndless;

    private void Start()
    {
        AddListener(btnPlayEndless, ClickPlayEndless);
        AddListener(btnClose, ClickClose);
        AddListener(btnLife, ClickLife);
        AddListener(btnPowerUp, ClickPowerUp);
        AddListener(btnSuper, ClickSuper);
        AddListener(btnBoom, ClickBoom);
        AddListener(btnShield, ClickShield);
    }

    private static void AddListener(Button button, UnityEngine.Events.UnityAction action)
    {
        if (button != null)
        {
            button.onClick.AddListener(action);
        }
    }

    /// <summary>
    /// Opens the popup for endless mode or for the campaign level in GameManager.levelScene.
    /// </summary>
    public void Show(bool isEndless)
    {
        this.isEndless = isEndless;
        if (panelCampaign != null)
        {
            panelCampaign.SetActive(!isEndless);
        }
        if (panelEndless != null)
        {
            panelEndless.SetActive(isEndless);
        }
        base.Show();
    }

    public void ClickLife()
    {
        ItemManager.life = Toggle(ItemManager.life, ref ItemManager.numLife, ItemManager.vip > 9);
        Singleton<ItemManager>.Instance.UpdateNumLife(false);
    }

    public void ClickPowerUp()
    {
        ItemManager.powerUp = Toggle(ItemManager.powerUp, ref ItemManager.numPower, false);
        Singleton<ItemManager>.Instance.UpdateNumPower(false);
    }

    public void ClickSuper()
    {
        ItemManager.superPower = Toggle(ItemManager.superPower, ref ItemManager.numSuper, ItemManager.vip > 8);
        Singleton<ItemManager>.Instance.UpdateNumSuper(false);
    }

    public void ClickBoom()
    {
        ItemManager.activeBoom = Toggle(ItemManager.activeBoom, ref ItemManager.numBoom, ItemManager.vip > 6);
        Singleton<ItemManager>.Instance.UpdateNumBoom(false);
    }

    public void ClickShield()
    {
        ItemManager.activeInvi = Toggle(ItemManager.activeInvi, ref ItemManager.numShield, ItemManager.vip > 7);
        Singleton<ItemManager>.Instance.UpdateNumShield(false);
    }

    /// <summary>
    /// Takes one booster from the stock, or puts the taken one back; an empty stock gives none
    /// unless the VIP level makes the booster unlimited.
    /// </summary>
    private static bool Toggle(bool taken, ref int stock, bool unlimited)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (taken)
        {
            stock++;
            return false;
        }
        if (stock > 0)
        {
            stock--;
            return true;
        }
        return unlimited;
    }

    public void ClickPlayEndless()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (!isEndless)
        {
            return;
        }
        DialogItemManager.check = true;
        Singleton<WaitScene>.Instance.LoadScene("LoadingEndLess");
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }
}
