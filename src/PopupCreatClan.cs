using UnityEngine.UI;

/// <summary>
/// Form for a new clan, empty at first; Create sends it through ClanHomeManager.
/// </summary>
public class PopupCreatClan : PopupClanForm
{
    public Button btnCreate;

    public override void Start()
    {
        base.Start();
        btnCreate.onClick.AddListener(() => Submit(Singleton<ClanHomeManager>.Instance.CreatClan));
    }

    public override void Show()
    {
        Fill(string.Empty, string.Empty, 1, 0, 0, 0);
        base.Show();
    }
}
