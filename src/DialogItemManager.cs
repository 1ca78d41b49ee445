/*
 * Pre-game item selection panel. Enabling it shows the owned count of each item, or Unlimit once
 * the VIP level is high enough, and resets the ship images and ItemManager.startShip to 0.
 * Disabling it resets every item image and counts one more use of the chosen ship in PlayerPrefs.
 * It also gives back one of each item still flagged as selected, unless the static check flag was
 * set to true in between.
 */
using UnityEngine;

public class DialogItemManager : MonoBehaviour
{
    public SpriteRenderer life;
    public SpriteRenderer powerUp;
    public SpriteRenderer superPower;
    public SpriteRenderer boom;
    public SpriteRenderer shied;
    public ImageChange spaceShip;
    /// <summary>
    /// Static so other code can set it; true makes OnDisable skip the resets and refunds, and
    /// OnEnable sets it back to false.
    /// </summary>
    public static bool check;
    private bool checkShow;

    void OnEnable()
    {
        check = false;
        checkShow = true;
        UpdateValueItem();
    }

    void UpdateValueItem()
    {
        // The Unlimit thresholds differ per item: VIP 7 and up for bombs, 8 for shields, 9 for
        // super power and 10 for lives, while power-ups always show a count. At VIP 8, bombs and
        // shields show Unlimit and the rest show X plus their counts.
        if (ItemManager.vip > 6)
        {
            boom.gameObject.GetComponentInChildren<TextMesh>().text = "Unlimit";
        }
        else
        {
            boom.gameObject.GetComponentInChildren<TextMesh>().text = "X" + ItemManager.numBoom;
        }
        if (ItemManager.vip > 7)
        {
            shied.gameObject.GetComponentInChildren<TextMesh>().text = "Unlimit";
        }
        else
        {
            shied.gameObject.GetComponentInChildren<TextMesh>().text = "X" + ItemManager.numShield;
        }
        if (ItemManager.vip > 8)
        {
            superPower.gameObject.GetComponentInChildren<TextMesh>().text = "Unlimit";
        }
        else
        {
            superPower.gameObject.GetComponentInChildren<TextMesh>().text = "X" + ItemManager.numSuper;
        }
        if (ItemManager.vip > 9)
        {
            life.gameObject.GetComponentInChildren<TextMesh>().text = "Unlimit";
        }
        else
        {
            life.gameObject.GetComponentInChildren<TextMesh>().text = "X" + ItemManager.numLife;
        }
        powerUp.gameObject.GetComponentInChildren<TextMesh>().text = "X" + ItemManager.numPower;

        spaceShip.ChangeImage(0);
        spaceShip.transform.parent.gameObject.GetComponent<ImageChange>().ChangeImage(0);

        ItemManager.startShip = 0;

    }

    void OnDisable()
    {
        checkShow = false;
        if (check) return;
        life.transform.parent.GetComponent<ImageChange>().ChangeImage(0);
        powerUp.transform.parent.GetComponent<ImageChange>().ChangeImage(0);
        superPower.transform.parent.GetComponent<ImageChange>().ChangeImage(0);
        boom.transform.parent.GetComponent<ImageChange>().ChangeImage(0);
        shied.transform.parent.GetComponent<ImageChange>().ChangeImage(0);
        spaceShip.ChangeImage(0);
        spaceShip.transform.parent.gameObject.GetComponent<ImageChange>().ChangeImage(0);
        // The key is one above startShip, so startShip 2 adds one to "NumSpaceship3"; a missing
        // key counts up from 0.
        PlayerPrefs.SetInt("NumSpaceship" + (1 + ItemManager.startShip), PlayerPrefs.GetInt("NumSpaceship" + (1 + ItemManager.startShip), 0) + 1);
        ItemManager.startShip = 0;

        // Each item still selected is returned: its flag is cleared, its count goes up by one and
        // the matching ItemManager update is called with false.
        if (ItemManager.life)
        {
            ItemManager.life = false;
            ItemManager.numLife++;
            Singleton<ItemManager>.Instance.UpdateNumLife(false);
        }

        if (ItemManager.powerUp)
        {
            ItemManager.powerUp = false;
            ItemManager.numPower++;
            Singleton<ItemManager>.Instance.UpdateNumPower(false);
        }

        if (ItemManager.superPower)
        {
            ItemManager.superPower = false;
            ItemManager.numSuper++;
            Singleton<ItemManager>.Instance.UpdateNumSuper(false);
        }
        if (ItemManager.activeBoom)
        {
            ItemManager.activeBoom = false;
            ItemManager.numBoom++;
            Singleton<ItemManager>.Instance.UpdateNumBoom(false);
        }
        if (ItemManager.activeInvi)
        {
            ItemManager.activeInvi = false;
            ItemManager.numShield++;
            Singleton<ItemManager>.Instance.UpdateNumShield(false);
        }
    }
}
