using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks a guest for the name other players see (PvP, chat, clans). OK keeps the name and the
/// player's id, then closes and runs the callback given to Show.
/// </summary>
public class UIInputName : SingletonPopup<UIInputName>
{
    public const int MAX_LENGTH = 16;

    public InputField inputName;
    public Button btnOk;
    public GameObject txtInvalid;

    private Action doneCallback;

    void Start()
    {
        btnOk.onClick.AddListener(() => ClickOk());
    }

    public void Show()
    {
        Show(null);
    }

    /// <summary>
    /// doneCallback runs once a name was given.
    /// </summary>
    public new void Show(Action doneCallback)
    {
        this.doneCallback = doneCallback;
        inputName.text = string.Empty;
        if (txtInvalid != null)
        {
            txtInvalid.SetActive(false);
        }
        base.Show(null);
    }

    /// <summary>
    /// An empty name, the "NoName" placeholder or one over MAX_LENGTH characters is refused.
    /// </summary>
    public void ClickOk()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        string name = inputName.text.Trim();
        if (name == string.Empty || name == "NoName" || name.Length > MAX_LENGTH)
        {
            if (txtInvalid != null)
            {
                txtInvalid.SetActive(true);
            }
            return;
        }
        PlayerPrefs.SetString("NameUser", name);
        GAMESTATE.name = name;
        string id = string.Empty;
        FiBPvPLeaderBoard.GetOrRandomUserId(ref id);
        GAMESTATE.user_id = id;
        Action callback = doneCallback;
        doneCallback = null;
        Hide(callback);
    }
}
