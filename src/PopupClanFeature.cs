using UnityEngine.UI;

/// <summary>
/// The panel of clan features (expand, edit, donate); each feature button is switched on or off
/// with the clan home's active and inactive sprites.
/// </summary>
public class PopupClanFeature : PopupClan
{
    public Button btnExpand;
    public Button btnEdit;
    public Button btnDonate;
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public void InActiveExpand(bool active)
    {
        SetActive(btnExpand, active);
    }

    public void InActiveEdit(bool active)
    {
        SetActive(btnEdit, active);
    }

    public void InActiveDonate(bool active)
    {
        SetActive(btnDonate, active);
    }

    void SetActive(Button button, bool active)
    {
        ClanHomeManager clanHome = Singleton<ClanHomeManager>.Instance;
        button.interactable = active;
        button.image.sprite = active ? clanHome.activeBtnFeature : clanHome.inActiveBtnFeature;
    }
}
