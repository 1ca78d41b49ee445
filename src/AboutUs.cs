/*
 * Popup that shows the game version saved under buildVersion in PlayerPrefs, or 1.00 if none is
 * saved, and puts the device's unique identifier into an input field.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ABIPlugins;

public class AboutUs : SingletonPopup<AboutUs>
{
    public Text deviceId;
    public Text gameVersion;

    public InputField deviceIdInput;

    // Use this for initialization
    void Start ()
    {
        deviceId.text = "Device ID: ";

        gameVersion.text = "Version: " + PlayerPrefs.GetString("buildVersion", "1.00");

        deviceIdInput.text = SystemInfo.deviceUniqueIdentifier;
	}
	
    public void Show()
    {
        // ItemManager.isHome is cleared before the popup opens.
        ItemManager.isHome = false;
        Show(null, true, null);
    }
}
