using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The list of the friends who are at one campaign level, opened from the stacked friend avatars
/// on the map: one row (name and picture) per friend, rows left over hidden.
/// </summary>
public class GroupFriendsView : Singleton<GroupFriendsView>
{
    public GameObject[] rows;
    public Text[] txtNames;
    public Image[] imgAvatars;
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(Hide);
    }

    public void Show(List<User> friends)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < rows.Length; i++)
        {
            bool used = i < friends.Count;
            rows[i].SetActive(used);
            if (used)
            {
                txtNames[i].text = friends[i].n;
                FBAvatarDownloader.Instance.DownloadAvatar(imgAvatars[i], friends[i].k);
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
