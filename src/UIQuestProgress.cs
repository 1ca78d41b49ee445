/*
 * Shows the current quest's icon and progress text. Start picks the event sprite or the sprite for
 * the current week, then fills in count over target from ItemManager and WeekyQuestManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestProgress : MonoBehaviour
{
    public Image imgQuest;
    public List<Sprite> listSprQuest;
    public Sprite sprHalloween;
    public Text txtProgress;

    private void Start()
    {
        if (ItemManager.isCurrentEvent)
        {
            imgQuest.sprite = sprHalloween;
        }
        else
        {
            // Weeks are 1-based, so week 1 uses listSprQuest[0].
            imgQuest.sprite = listSprQuest[Singleton<ItemManager>.Instance.GetCurrentWeek() - 1];
        }
        imgQuest.SetNativeSize();
        UpdateText();
    }

    public void UpdateText()
    {
        // Progress is capped for display: once the count reaches the target it shows
        // target/target, so a count of 12 against a target of 10 reads 10/10.
        if (Singleton<ItemManager>.Instance.GetItemWeekyQuest() < WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target)
        {
            txtProgress.text = Singleton<ItemManager>.Instance.GetItemWeekyQuest() + "/" + WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target;
        }
        else
        {
            txtProgress.text = WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target + "/" + WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target;
        }
    }
}
