using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The drone panel of the upgrade screen: whether the drone picked there (UIUpgradeShip's
/// currentIndexMini, zero-based) is unlocked, and its power level.
/// </summary>
public class UIMiniShip : MonoBehaviour
{
    public GameObject uiLock;
    public GameObject uiUnlock;
    public Text txtPower;

    public void SetInfo()
    {
        int drone = UIUpgradeShip.instance.currentIndexMini + 1;
        bool unlocked = Singleton<ItemManager>.Instance.GetMiniShip(drone) == 1;
        uiLock.SetActive(!unlocked);
        uiUnlock.SetActive(unlocked);
        txtPower.text = Singleton<ItemManager>.Instance.GetPowerMiniShip(drone).ToString();
    }
}
