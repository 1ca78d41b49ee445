using Localization;
using UnityEngine.UI;

/// <summary>
/// Donation form: the gold typed is given to the clan through ClanHomeManager, and only when the
/// player holds that much; otherwise the shop is offered.
/// </summary>
public class PopupDonate : PopupClan
{
    public InputField inputGold;
    public Text txtMyGold;
    public Button btnDonate;
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnDonate.onClick.AddListener(Donate);
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public override void Show()
    {
        inputGold.text = string.Empty;
        txtMyGold.text = Singleton<GoldInapp>.Instance.Gold.ToString("N0");
        base.Show();
    }

    public void Donate()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        int gold;
        if (!int.TryParse(inputGold.text, out gold) || gold <= 0)
        {
            return;
        }
        if (Singleton<GoldInapp>.Instance.CheckGold(gold))
        {
            Singleton<ClanHomeManager>.Instance.DonateClan(gold);
        }
        else
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () => DialogInapp.Instance.Show(0, true), null, string.Empty);
        }
    }
}
