/*
 * Represents one reward tier in an event shop. acoinexchange is the price in event coins, which
 * are stored per event under "coin" plus GAMESTATE.nameEvent, and task selects what the tier
 * grants. review sets the tier's look from currentAcoin and saved flags, and switches to the done
 * object once the tier is bought or its reward is already owned. ClickExchange checks the stored
 * balance, asks for confirmation, records analytics, marks the tier bought and grants the reward;
 * exchange then writes the reduced balance and passes it to manager.reload. currentAcoin must hold
 * the current balance before review or exchange runs, since neither reads the balance from
 * storage.
 */
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;
public class ExchangeAward : MonoBehaviour
{
    public Text AcoinExchange;
    /// <summary>
    /// Price of this tier. It is also part of the PlayerPrefs purchase key and the selector in
    /// review's owned-item switch, which only matches prices of exactly 6000, 12000, 30000, 50000
    /// or 70000.
    /// </summary>
    public int acoinexchange;
    public int currentAcoin;
    public GameObject deactive;
    public GameObject exchageDone;
    public Manager manager;
    /// <summary>
    /// Chooses the reward in ClickExchange. A value outside 1 to 10 grants and deducts nothing, but
    /// the tier is still marked bought.
    /// </summary>
    public int task;
    // Use this for initialization
    void Start()
    {
        AcoinExchange.text = acoinexchange.ToString();
    }

    private void OnEnable()
    {
        // Refreshes the label on every re-enable, so a price changed while the object was inactive
        // is shown.
        AcoinExchange.text = acoinexchange.ToString();
    }
    public void exchange()
    {
        // Subtracts from the cached currentAcoin, not the stored balance. With currentAcoin 15000
        // and a price of 12000, it saves 3000 and passes 3000 to manager.reload.
        int acoin = currentAcoin - acoinexchange;
        DecodeData.Set("coin" + GAMESTATE.nameEvent, acoin);
        Debug.Log(acoin);
        manager.reload(acoin);
    }

    public void review()
    {
        // The key is "PackEvent" plus the event name plus the price, so a tier bought once stays
        // done for that event. An unbought tier gets the deactive overlay when currentAcoin is
        // below the price.
        if (PlayerPrefs.GetInt("PackEvent" + GAMESTATE.nameEvent + acoinexchange, 0) == 0)
        {
            if (currentAcoin < acoinexchange)
            {
                deactive.SetActive(true);
            }
            else
            {
                deactive.SetActive(false);
            }
        }
        else
        {
            exchageDone.SetActive(true);
            gameObject.SetActive(false);
        }
        // Separately from the purchase flag, a tier is switched to done when the player already
        // holds its reward at the count checked here, even if it was never bought in this shop.
        switch (acoinexchange)
        {
            case 6000:
                if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) >= 2)
                {
                    exchageDone.SetActive(true);
                    gameObject.SetActive(false);
                }
                break;
            case 12000:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) >= 2)
                {
                    exchageDone.SetActive(true);
                    gameObject.SetActive(false);
                }
                break;
            case 30000:
                if (DecodeData.Get(GAMESTATE.ITEM_BOMB_THUNDER, 0) == 1)
                {
                    MGDebug.Log(DevId.Hiep, "ITEM_BOMB_THUNDER");
                    exchageDone.SetActive(true);
                    gameObject.SetActive(false);
                }
                break;
            case 50000:
                if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) >= 4)
                {
                    exchageDone.SetActive(true);
                    gameObject.SetActive(false);
                }
                break;
            case 70000:
                if (DecodeData.Get(GAMESTATE.SKIN + "92", 0) == 1)
                {
                    exchageDone.SetActive(true);
                    gameObject.SetActive(false);
                }
                break;
            default:
                break;
        }
    }

    public void ClickExchange()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // This check reads the stored balance, while the deduction in exchange uses currentAcoin.
        if (DecodeData.Get("coin" + GAMESTATE.nameEvent, 0) >= acoinexchange)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_do_you_buy_item), () =>
            {
                AnalysticManager.Instance.CollectAwardEvent(task);
                // The tier is marked bought for every task except task 8 while the event level is
                // 10 or below. In that case nothing is granted or deducted, so the player can try
                // the tier again later.
                if (task != 8 || (task == 8 && DecodeData.Get("Level" + GAMESTATE.nameEvent, 1) > 10))
                {
                 
                    PlayerPrefs.SetInt("PackEvent" + GAMESTATE.nameEvent + acoinexchange, 1);
                }
                switch (task)
                 {
                     case 1:
                        Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.Event);
                        ItemManager.numPower++;
                         Singleton<ItemManager>.Instance.UpdateNumPower(false);
                         exchange();
                        // ShowItem takes parallel arrays of item codes and matching amounts; here
                        // for task 1 the amounts are the 1000 gold and 1 power just granted.
                        UIRewardAll.instance.ShowItem(new int[] { 1, 3 }, new int[] { 1000, 1 });
                        break;
                     case 2:
                        Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.Event);
                        ItemManager.numBoom += 2;
                         Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                         exchange();
                        UIRewardAll.instance.ShowItem(new int[] { 2, 33 }, new int[] { 2, 2 });
                        break;
                     case 3:
                        Singleton<GoldInapp>.Instance.UpdateGold(4000, CollectGold.Event);
                        ItemManager.numShield += 3;
                         Singleton<ItemManager>.Instance.UpdateNumShield(false);
                         exchange();
                        UIRewardAll.instance.ShowItem(new int[] { 1, 5 }, new int[] { 4000, 3 });
                        break;
                     case 4:
                        Singleton<GoldInapp>.Instance.UpdateCrystal(5, CollectCrystal.Event);
                        ItemManager.numLife += 5;
                         Singleton<ItemManager>.Instance.UpdateNumLife(false);
                         exchange();
                        UIRewardAll.instance.ShowItem(new int[] { 2, 6 }, new int[] { 5, 5 });
                        break;
                     case 5:
                        Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.Event);
                        Singleton<GoldInapp>.Instance.UpdateCrystal(10, CollectCrystal.Event);
                        exchange();
                        UIRewardAll.instance.ShowItem(new int[] { 2, 1 }, new int[] { 10, 10000 });
                        break;
                     case 6:
                        // Card rewards set a fixed count instead of adding to the current one. 2
                        // is the same count that review checks for CARD_BOMB_DAME.
                        DecodeData.Set(GAMESTATE.CARD_BOMB_DAME, 2);
                        exchange();
                        UIRewardAll.instance.ShowItem(new int[] { 44 }, new int[] { 0 });
                        break;
                     case 7:
                        DecodeData.Set(GAMESTATE.CARD_SLOW_ENEMY, 2);
                        exchange();
                        UIRewardAll.instance.ShowItem(new int[] { 45 }, new int[] { 0 });
                        break;
                     case 8:
                         {
                             // Repeats the level check made above, so the grant and the purchase
                             // flag always agree.
                             if (DecodeData.Get("Level" + GAMESTATE.nameEvent, 1) > 10)
                             {
                                 DecodeData.Set(GAMESTATE.ITEM_BOMB_THUNDER, 1);
                                 exchange();
                                 UIRewardAll.instance.ShowItem(new int[] { 47 }, new int[] { 0 });
                             }
                             else
                             {
                                 SingletonPopup<DialogConfirm>.Instance.Show("Thunder Bomb require defeat boss level 10 to UNLOCK");
                             }
                             
                             break;
                         }
                     case 9:
                         DecodeData.Set(GAMESTATE.CARD_POWER, 4);
                         exchange();
                         UIRewardAll.instance.ShowItem(new int[] { 46 }, new int[] { 0 });
                         break;
                    case 10:
                        // Grants skin 92 and shows a localized done dialog in place of a ShowItem
                        // reward panel.
                        DecodeData.Set(GAMESTATE.SKIN + "92", 1);
                        SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_done));
                        exchange();
                        break;
                    default:
                         break;
                 }
             });

        }

    }
}
