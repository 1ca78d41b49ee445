/*
 * Shows a friend's profile card sliding in, and snaps it back when the close button is pressed.
 * checkShow is true from Show until 0.5 seconds after Hide.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

using System.Collections.Generic;
using DG.Tweening;

public class ProfileFriendView : Singleton<ProfileFriendView>
{
    public SpriteRenderer avata;
    public TextMesh txtName;
    public TextMesh txtHighWave;
    public TextMesh txtLevel;
    public ImageChange bestSpaceship;
    public TextMesh txtLimit;
    public TextMesh txtPower;
    public TextMesh txtCombatPower;
    public EventClickButton btnClose;
    public bool checkShow = false;
    /// <summary>
    /// Resting position captured in Start; Hide returns to it instantly.
    /// </summary>
    Vector3 savePosition;
    void Start()
    {
        savePosition = transform.position;
        // Subscribing here means the close button works only after Start has run.
        btnClose.OnClickButton += Hide;
    }

    public void Hide()
    {
        transform.position = savePosition;
        // Delays clearing checkShow by 0.5 seconds after the card is moved back.
        Invoke("SetDefault", 0.5f);

    }
    void SetDefault()
    {
        checkShow = false;
    }

    public void Show(Friends friend)
    {
        checkShow = true;
        transform.DOMoveY(0, 0.3f).SetEase(Ease.OutQuad);
        Singleton<FBAvatarDownloader>.Instance.DownloadAvatarSprite(avata, friend.id);
        String name = friend.name;
        // Names longer than 16 characters are cut to their first 16.
        if (friend.name.Length > 16)
            name = friend.name.Substring(0, 16);
        txtName.text = name;
        txtHighWave.text = "" + friend.highWaveEndless;
        txtLevel.text = "" + friend.level;
        // Raises bestSpaceship to at least 3 on the passed friend object itself, and the image
        // index is that value minus 1.
        if (friend.bestSpaceship < 3)
            friend.bestSpaceship = 3;
        bestSpaceship.ChangeImage(friend.bestSpaceship - 1);
        txtLimit.text = "" + (friend.limit + 10);
        // Example: power 5 with bestSpaceship 4 shows 5 + 10 + 4 - 3 = 16.
        txtPower.text = "" + (friend.power + 10 + friend.bestSpaceship - 3);
        // Appends the literal "000" to the stored combat power text.
        txtCombatPower.text = "" + friend.combatPower + "000";
    }

    public void Show(List<Friends> friend)
    {
    }
}
