using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form for a new clan: name, description, entry level and fee, and an avatar picked in
/// PopupChooseAvatar; Create sends it through ClanHomeManager.
/// </summary>
public class PopupCreatClan : PopupClan
{
    public InputField inputName;
    public InputField inputDescription;
    public InputField inputLevel;
    public InputField inputFee;
    public Image avatar;
    public Button btnAvatar;
    public Button btnCreate;
    public Button btnClose;
    private int idAvatar;
    private int typeAvatar;

    public override void Start()
    {
        base.Start();
        btnAvatar.onClick.AddListener(ChooseAvatar);
        btnCreate.onClick.AddListener(Create);
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public override void Show()
    {
        inputName.text = string.Empty;
        inputDescription.text = string.Empty;
        inputLevel.text = "1";
        inputFee.text = "0";
        ChangeAvatar(0, 0);
        base.Show();
    }

    /// <summary>
    /// typeAvatar is 0 for a basic avatar and 1 for a premium one.
    /// </summary>
    public void ChangeAvatar(int idAvatar, int typeAvatar)
    {
        this.idAvatar = idAvatar;
        this.typeAvatar = typeAvatar;
        avatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(idAvatar, typeAvatar);
    }

    void ChooseAvatar()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        PopupChooseAvatar chooseAvatar = Singleton<ClanHomeManager>.Instance.PopupChooseAvatar;
        chooseAvatar.gameObject.SetActive(true);
        chooseAvatar.Show(idAvatar, typeAvatar);
    }

    /// <summary>
    /// A clan needs a name; text that is not a number counts as 0 for the level and the fee.
    /// </summary>
    void Create()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (string.IsNullOrEmpty(inputName.text))
        {
            return;
        }
        int level;
        int fee;
        int.TryParse(inputLevel.text, out level);
        int.TryParse(inputFee.text, out fee);
        Singleton<ClanHomeManager>.Instance.CreatClan(inputName.text, inputDescription.text, level, fee, idAvatar, typeAvatar);
    }
}
