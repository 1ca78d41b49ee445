using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup offering the starter pack of the player's play-day tier; the shop buttons on each pack
/// panel (InappButton) sell it.
/// </summary>
public class UIRecommendStartpack : SingletonPopup<UIRecommendStartpack>
{
    /// <summary>
    /// The pack panels, one a tier: tier 1 is panel 0.
    /// </summary>
    public List<GameObject> listPack;

    Action onClosed;

    public void Show(StarterPack starterPack)
    {
        Show((int)starterPack);
    }

    /// <summary>
    /// Shows the panel of pack typeStarter (1 to 4); onClosed runs when the popup is closed.
    /// </summary>
    public void Show(int typeStarter, Action onClosed = null)
    {
        this.onClosed = onClosed;
        for (int i = 0; i < listPack.Count; i++)
        {
            listPack[i].SetActive(i == typeStarter - 1);
        }
        base.Show();
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(onClosed);
    }
}
