using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The event shop: shows the player's event coins and keeps every ExchangeAward row up to date
/// with them.
/// </summary>
public class Manager : MonoBehaviour
{
    public Text txtCoin;
    public List<ExchangeAward> listAward = new List<ExchangeAward>();

    private void Start()
    {
        reload(DecodeData.Get("coin" + GAMESTATE.nameEvent, 0));
    }

    /// <summary>
    /// Called with the coins left after an exchange.
    /// </summary>
    public void reload(int acoin)
    {
        txtCoin.text = acoin.ToString("N0");
        for (int i = 0; i < listAward.Count; i++)
        {
            listAward[i].manager = this;
            listAward[i].currentAcoin = acoin;
            listAward[i].review();
        }
    }
}
