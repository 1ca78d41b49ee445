using UnityEngine;

/// <summary>
/// Thank-you popup for players who made a first purchase: three gifts ("ClaimGrateful1" to 3)
/// to collect before its countdown ("CountDownGrateful") runs out. The first show starts the
/// countdown, after which Home shows the grateful button in place of mail.
/// </summary>
public class UIGrateful : SingletonPopup<UIGrateful>
{
    /// <summary>
    /// How long the gifts wait to be collected: three days, one a gift.
    /// </summary>
    const int TIME_GRATEFUL = 3 * 24 * 3600;

    /// <summary>
    /// The "claimed" mark of each of the three gifts.
    /// </summary>
    public GameObject[] listClaimed;

    public void Show()
    {
        if (PlayerPrefs.GetInt("ShowGrateful", 0) == 0)
        {
            PlayerPrefs.SetInt("ShowGrateful", 1);
            Singleton<ItemManager>.Instance.WriteTimestamp("CountDownGrateful", TimeFromToGoogle.Instance.Now().AddSeconds(TIME_GRATEFUL));
        }
        for (int i = 0; i < listClaimed.Length; i++)
        {
            listClaimed[i].SetActive(PlayerPrefs.GetInt("ClaimGrateful" + (i + 1), 0) == 1);
        }
        base.Show();
    }
}
