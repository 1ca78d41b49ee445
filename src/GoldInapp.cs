using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's wallet: gold and crystals kept in DecodeData, shown on the counters, with each
/// change logged with its reason. A spend is passed as a negative amount.
/// </summary>
public class GoldInapp : Singleton<GoldInapp>
{
    public Text txtGold;
    public Text txtCrystal;
    public Text txtGoldUp;
    public GameObject spriteSale;
    public int goldLogin = 1000;

    void Start()
    {
        ShowWallet();
    }

    public int Gold
    {
        get { return DecodeData.Get(GAMESTATE.GOLD, 0); }
    }

    public int Crystal
    {
        get { return DecodeData.Get(GAMESTATE.CRYSTAl, 0); }
    }

    public bool CheckGold(int price)
    {
        return Gold >= price;
    }

    public bool CheckCrystal(int price)
    {
        return Crystal >= price;
    }

    public void UpdateGold(int amount, CollectGold reason)
    {
        AddGold(amount, reason.ToString());
    }

    public void UpdateGold(int amount, SpendGold reason)
    {
        AddGold(amount, reason.ToString());
    }

    public void UpdateCrystal(int amount, CollectCrystal reason)
    {
        AddCrystal(amount, reason.ToString());
    }

    public void UpdateCrystal(int amount, SpendCrystal reason)
    {
        AddCrystal(amount, reason.ToString());
    }

    void AddGold(int amount, string reason)
    {
        DecodeData.Set(GAMESTATE.GOLD, Gold + amount);
        Debug.Log("Gold " + amount + " (" + reason + ")");
        ShowWallet();
    }

    void AddCrystal(int amount, string reason)
    {
        DecodeData.Set(GAMESTATE.CRYSTAl, Crystal + amount);
        Debug.Log("Crystal " + amount + " (" + reason + ")");
        ShowWallet();
    }

    void ShowWallet()
    {
        if (txtGold != null)
        {
            txtGold.text = Gold.ToString("n0");
        }
        if (txtCrystal != null)
        {
            txtCrystal.text = Crystal.ToString("n0");
        }
    }

    /// <summary>
    /// Adds the gold just won in PvP (its callers' only payout of it) and shows it over the counter.
    /// </summary>
    public void ShowGoldUp(int gold)
    {
        if (txtGoldUp != null)
        {
            txtGoldUp.text = "+" + gold.ToString("n0");
            txtGoldUp.gameObject.SetActive(true);
        }
        UpdateGold(gold, CollectGold.PvP);
    }

    /// <summary>
    /// Pays the gold of the first Facebook login, once.
    /// </summary>
    public void ReceiveGoldLogin()
    {
        if (PlayerPrefs.GetInt("FirstLoginFB", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstLoginFB", 1);
            UpdateGold(goldLogin, CollectGold.InviteFriends);
        }
    }

    /// <summary>
    /// Marks the shop button with the sale badge.
    /// </summary>
    public void ActiveSpriteSale()
    {
        if (spriteSale != null)
        {
            spriteSale.SetActive(true);
        }
    }
}
