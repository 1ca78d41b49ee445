using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The leader's form for the clan's settings, filled from GAMESTATE.clanInfo; Save sends it
/// through ClanHomeManager.
/// </summary>
public class PopupEditClan : PopupClan
{
    public InputField inputName;
    public InputField inputDescription;
    public InputField inputLevel;
    public InputField inputFee;
    public Image avatar;
    public Button btnAvatar;
    public Button btnSave;
    public Button btnClose;
    private int idAvatar;
    private int typeAvatar;

    public override void Start()
    {
        base.Start();
        btnAvatar.onClick.AddListener(ChooseAvatar);
        btnSave.onClick.AddListener(Save);
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public override void Show()
    {
        inputName.text = GAMESTATE.clanInfo.name;
        inputDescription.text = GAMESTATE.clanInfo.description;
        inputLevel.text = GAMESTATE.clanInfo.reqLevel.ToString();
        inputFee.text = GAMESTATE.clanInfo.joinFee.ToString();
        ChangeAvatar(GAMESTATE.clanInfo.avatar, GAMESTATE.clanInfo.avatarVip);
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
    /// The clan keeps a name; text that is not a number counts as 0 for the level and the fee.
    /// </summary>
    void Save()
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
        Singleton<ClanHomeManager>.Instance.EditClan(inputName.text, inputDescription.text, level, fee, idAvatar, typeAvatar);
    }
}
