using UnityEngine;

/// <summary>
/// The quest screen with its daily quest and achievement tabs; each tab's badge shows while a
/// reward there waits to be claimed.
/// </summary>
public class UIQuest : MonoBehaviour
{
    public static UIQuest instance;

    public GameObject notiDailyQuest;
    public GameObject notiAchievement;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CheckNotiDailyQuest();
    }

    public void CheckNotiDailyQuest()
    {
        notiDailyQuest.SetActive(DailyQuestManager.GetNotifiCation());
    }

    public void CheckNotiAchievement()
    {
        notiAchievement.SetActive(Singleton<AchivementController>.Instance.hasReward);
    }
}
