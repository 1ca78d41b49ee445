using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the reward result panel: the item's icon and its amount.
/// </summary>
public class ItemRewardAll : MonoBehaviour
{
    public Image imgItem;
    public Text txtValue;
}
