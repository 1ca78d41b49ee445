using System;
using UnityEngine.UI;

/// <summary>
/// The clan form that creating and editing a clan share: name, description, entry level and fee,
/// and an avatar picked in PopupChooseAvatar.
/// </summary>
public class PopupClanForm : PopupClan
{
    public InputField inputName;
    public InputField inputDescription;
    public InputField inputLevel;
    public InputField inputFee;
    public Image avatar;
    public Button btnAvatar;
    public Button btnClose;
    private int idAvatar;
    private int typeAvatar;

    public override void Start()
    {
        base.Start();
        btnAvatar.onClick.AddListener(ChooseAvatar);
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    protected void Fill(string name, string description, int level, int fee, int idAvatar, int typeAvatar)
    {
        inputName.text = name;
        inputDescription.text = description;
        inputLevel.text = level.ToString();
        inputFee.text = fee.ToString();
        ChangeAvatar(idAvatar, typeAvatar);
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
    protected void Submit(Action<string, string, int, int, int, int> send)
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
        send(inputName.text, inputDescription.text, level, fee, idAvatar, typeAvatar);
    }
}
