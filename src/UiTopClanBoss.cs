/*
 * Clan boss leaderboard popup: Show fills one row per record with its 0-based rank, then opens the
 * popup.
 */
using System;
using System.Collections.Generic;
using BraroTo.Data;
using UnityEngine;
using UnityEngine.UI;

public class UiTopClanBoss : ABIPlugins.SingletonPopup<UiTopClanBoss>
{
    public Button btnClose;
    public List<TopClanBoss> listUser = new List<TopClanBoss>();
    private void Start()
    {
        btnClose.onClick.AddListener(Close);
    }

    public void Show(List<TopClanBossRecord> list)
    {
        int c = list.Count;
        try
        {
            // Rows past list.Count keep their earlier state. If there are more records than rows,
            // the exception is caught and discarded, and the rows filled so far still show.
            for (int i = 0; i < c; i++)
            {
                listUser[i].gameObject.SetActive(true);
                listUser[i].Show(list[i], i);
            }
        }
        catch (Exception)
        {

        }

        Show();
    }

    public void Close()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        base.Hide();
    }
}
