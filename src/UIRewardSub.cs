using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup of the daily reward a subscription has just paid: its title and its three items, as
/// HandleSubscriptions pays them (1 gold, 2 crystal, 3 legendary).
/// </summary>
public class UIRewardSub : SingletonPopup<UIRewardSub>
{
    public Text txtTitleSub;
    public List<ItemRewardAll> itemReward;

    /// <summary>
    /// Reward art by item id - 1, the ids UIRewardAll uses (1 gold, 2 crystal ...).
    /// </summary>
    public List<Sprite> sprItem;

    public void Show(int typeSub)
    {
        int[] itemType;
        int[] itemCount;
        LocalizationKey title;
        switch (typeSub)
        {
            case 1:
                itemType = new int[] { 1, 3, 4 };
                itemCount = new int[] { 15000, 2, 2 };
                title = LocalizationKey.txt_goldsub;
                break;
            case 2:
                itemType = new int[] { 2, 7, 5 };
                itemCount = new int[] { 20, 2, 2 };
                title = LocalizationKey.txt_crystalsub;
                break;
            case 3:
                itemType = new int[] { 24, 25, 6 };
                itemCount = new int[] { 3, 3, 2 };
                title = LocalizationKey.txt_legendarysub;
                break;
            default:
                return;
        }

        txtTitleSub.text = LocalizationManager.Instance.GetLocalizedValue(title);
        for (int i = 0; i < itemType.Length; i++)
        {
            itemReward[i].imgItem.sprite = sprItem[itemType[i] - 1];
            if (itemType[i] == 1)
            {
                itemReward[i].txtValue.text = itemCount[i].ToString("n0");
            }
            else
            {
                itemReward[i].txtValue.text = "x" + itemCount[i];
            }
        }
        base.Show();
    }
}
