using UnityEngine;

/// <summary>
/// The ship picker of the upgrade screen: the main ship and drone on show, the skin names of each
/// ship type (localization keys by skin index) and the badge of a rented ship. While it exists the
/// player is on the upgrade screen.
/// </summary>
public class IconPickUpgrade : MonoBehaviour
{
    public static IconPickUpgrade instance;

    public Transform mainSpaceship;
    public Transform miniSpaceship;
    public GameObject uiRentGun;

    public string[] nameShip1;
    public string[] nameShip2;
    public string[] nameShip3;
    public string[] nameShip4;
    public string[] nameShip5;
    public string[] nameShip6;
    public string[] nameShip7;
    public string[] nameShip8;
    public string[] nameShip9;
    public string[] nameShip10;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ItemManager.isInUpgrade = true;
        // The badge shows while a rental runs; Rentmanager hides it when the rental ends.
        uiRentGun.SetActive(Rentmanager._is_count_time);
    }

    void OnDestroy()
    {
        ItemManager.isInUpgrade = false;
    }
}
