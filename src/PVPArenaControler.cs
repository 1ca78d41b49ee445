using UnityEngine;

/// <summary>
/// The player's arena run, kept in the save: wins so far and hearts left. A loss takes a heart; a
/// run ends at MAX_WIN wins or with the last heart, and the next one starts from no win and full
/// hearts.
/// </summary>
public class PVPArenaControler
{
    public const int MAX_WIN = 12;
    public const int MAX_HEART = 3;

    private const string KEY_WIN = "ArenaTotalWin";
    private const string KEY_HEART = "ArenaRemainHeart";

    public int GetTotalWin()
    {
        return PlayerPrefs.GetInt(KEY_WIN, 0);
    }

    public int GetRemainHeart()
    {
        return PlayerPrefs.GetInt(KEY_HEART, MAX_HEART);
    }

    public void WinArena()
    {
        int win = GetTotalWin() + 1;
        if (win >= MAX_WIN)
        {
            StartNewRun();
            return;
        }
        PlayerPrefs.SetInt(KEY_WIN, win);
    }

    public void LoseArena()
    {
        int heart = GetRemainHeart() - 1;
        if (heart <= 0)
        {
            StartNewRun();
            return;
        }
        PlayerPrefs.SetInt(KEY_HEART, heart);
    }

    private void StartNewRun()
    {
        PlayerPrefs.SetInt(KEY_WIN, 0);
        PlayerPrefs.SetInt(KEY_HEART, MAX_HEART);
    }
}
