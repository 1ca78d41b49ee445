using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the clan boss ranking: place, avatar, name and damage.
/// </summary>
public class TopClanBoss : MonoBehaviour
{
    public Text txtTop;
    public Image avatar;
    public Text txtName;
    public Text txtScore;

    /// <summary>
    /// index is zero-based, so 0 shows as place 1.
    /// </summary>
    public void Show(TopClanBossRecord record, int index)
    {
        txtTop.text = (index + 1).ToString();
        txtName.text = record.name;
        txtScore.text = record.score.ToString("N0");
        Singleton<FBAvatarDownloader>.Instance.DownloadAvatar(avatar, record.userId);
    }
}
