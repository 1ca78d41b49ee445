using UnityEngine;

/// <summary>
/// One boss page of the boss campaign: the boss's level, and a lock shown while the player has not
/// met that boss in the campaign yet.
/// </summary>
public class CheckBoss : MonoBehaviour
{
    public int lvBoss;
    public GameObject objLock;

    void OnEnable()
    {
        if (objLock != null)
        {
            objLock.SetActive(ItemManager.lvBossSee < lvBoss);
        }
    }
}
