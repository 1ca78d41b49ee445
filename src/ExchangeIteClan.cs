/*
 * Drives one purchasable entry in the clan market. OnEnable shows the price, wires the buy button,
 * then calls Check, which reads saved progress for this entry's typePack and turns on the inActice
 * overlay when the entry already counts as owned or reached. Pressing buy opens a confirmation
 * dialog; confirming plays a click and hands typePack and price to PopupShop.Instance.Purchase,
 * whose callback marks the entry after a successful buy of anything except Gold500 and Crystal1.
 * Ownership is read back from DecodeData and ItemManager on every enable rather than kept on this
 * component, so reopening the entry always re-evaluates it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using ABIPlugins;
using Localization;

public class ExchangeIteClan : MonoBehaviour
{
    /// <summary>
    /// Overlay that marks the entry as already bought; this component only ever sets it active, in
    /// Check and in CallBackSuccess, and never hides it again.
    /// </summary>
    public GameObject inActice;
    public Text txtPrice;
    /// <summary>
    /// Cost sent to Purchase and shown in txtPrice; the N0 format adds group separators for the
    /// current culture, so 12500 shows as 12,500 under an en-US style culture.
    /// </summary>
    public int price;
    public Button btnBuy;
    /// <summary>
    /// Selects both which saved value and threshold Check tests and what Purchase is asked to
    /// deliver.
    /// </summary>
    public ClanMarket typePack;
    private static Action awd;

    /// <summary>
    /// Runs on every activation, so the price text and the owned state are refreshed each time the
    /// entry is shown again.
    /// </summary>
    void OnEnable()
    {
        txtPrice.text = price.ToString("N0");
        // Removing before adding keeps exactly one ConfirmBuy handler even though OnEnable runs on
        // each activation; without it every reopen would stack another handler and one tap would
        // open several dialogs.
        btnBuy.onClick.RemoveListener(ConfirmBuy);
        btnBuy.onClick.AddListener(ConfirmBuy);

        Check();
    }

	/// <summary>
	/// kiem tra vat phẩm đã bán hay chưa
	/// </summary>
	public void Check()
    {
        // Gold500 and Crystal1 have no test here and are also skipped in CallBackSuccess, so those
        // entries stay buyable. Every other case reads a saved value with a default of 0, so a
        // player with no saved data sees all entries as available.
        switch (typePack)
        {
            case ClanMarket.Gold500:
                break;
            case ClanMarket.Crystal1:
                break;
            case ClanMarket.Skin11:
                // Skin entries read a per-skin value whose key is built from GAMESTATE.SKIN and
                // the number in the case name (11 here); any nonzero value counts as owned,
                // whatever its size.
                if (DecodeData.Get(GAMESTATE.SKIN + 11, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin12:
                if (DecodeData.Get(GAMESTATE.SKIN + 12, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin21:
                if (DecodeData.Get(GAMESTATE.SKIN + 21, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin31:
                if (DecodeData.Get(GAMESTATE.SKIN + 31, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin41:
                if (DecodeData.Get(GAMESTATE.SKIN + 41, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin51:
                if (DecodeData.Get(GAMESTATE.SKIN + 51, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin61:
                if (DecodeData.Get(GAMESTATE.SKIN + 61, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin71:
                if (DecodeData.Get(GAMESTATE.SKIN + 71, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin81:
                if (DecodeData.Get(GAMESTATE.SKIN + 81, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin91:
                if (DecodeData.Get(GAMESTATE.SKIN + 91, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin101:
                if (DecodeData.Get(GAMESTATE.SKIN + 101, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            // Cases are not in numeric order, but each skin case still uses its own matching
            // number, so Skin13 reads the key built with 13 and Skin22 the key built with 22.
            case ClanMarket.Skin13:
                if (DecodeData.Get(GAMESTATE.SKIN + 13, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin22:
                if (DecodeData.Get(GAMESTATE.SKIN + 22, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin32:
                if (DecodeData.Get(GAMESTATE.SKIN + 32, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin42:
                if (DecodeData.Get(GAMESTATE.SKIN + 42, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin52:
                if (DecodeData.Get(GAMESTATE.SKIN + 52, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin62:
                if (DecodeData.Get(GAMESTATE.SKIN + 62, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin72:
                if (DecodeData.Get(GAMESTATE.SKIN + 72, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.Skin82:
                if (DecodeData.Get(GAMESTATE.SKIN + 82, 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            // Card entries compare a saved tier level against a threshold: a level at or above it
            // means this tier or a higher one is held. With CARD_SUPER_TIME at 3, SuperTimeS (2)
            // and SuperTimeG (3) show the overlay while SuperTimeP (4) stays buyable. The super
            // time tiers here start at S with threshold 2; there is no B case.
            case ClanMarket.SuperTimeS:
                if (DecodeData.Get(GAMESTATE.CARD_SUPER_TIME,0)>=2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.SuperTimeG:
                if (DecodeData.Get(GAMESTATE.CARD_SUPER_TIME, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.SuperTimeP:
                if (DecodeData.Get(GAMESTATE.CARD_SUPER_TIME, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // From here each card family uses four tiers B, S, G and P with thresholds 1, 2, 3 and
            // 4, so a saved level of 0 leaves all four available and a level of 4 marks all four.
            case ClanMarket.DamageB:
                if (DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.DamageS:
                if (DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.DamageG:
                if (DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.DamageP:
                if (DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // For CARD_POWER saved as 1, only PowerUpB is marked; PowerUpS, G and P remain buyable
            // until the level rises.
            case ClanMarket.PowerUpB:
                if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.PowerUpS:
                if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.PowerUpG:
                if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.PowerUpP:
                if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // These four bullet-speed entries share CARD_SLOW_BULLET; a saved value of 2 marks the
            // B and S entries and leaves G and P open.
            case ClanMarket.AilenBulletSpeedB:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.AilenBulletSpeedS:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.AilenBulletSpeedG:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.AilenBulletSpeedP:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // The slow-down entries read CARD_SLOW_ENEMY, a separate value from the bullet-speed
            // family above, so owning tiers in one family does not mark the other.
            case ClanMarket.AilenSlowDownB:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.AilenSlowDownS:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.AilenSlowDownG:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.AilenSlowDownP:
                if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // Shield tiers read CARD_SHEILD_TIME; with a saved value of 3, B, S and G are marked
            // and only P stays available.
            case ClanMarket.ShiledTimeB:
                if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.ShiledTimeS:
                if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.ShiledTimeG:
                if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.ShiledTimeP:
                if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // Bomb tiers read CARD_BOMB_DAME with the same 1 to 4 ladder; any value above 4 still
            // marks all four entries because each test is a plain at-or-above comparison.
            case ClanMarket.BombDamageB:
                if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.BombDamageS:
                if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.BombDamageG:
                if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.BombDamageP:
                if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // Lucky-ship tiers read CARD_LUCKY_SHIP; a saved level of 1 marks only LuckyShipB.
            case ClanMarket.LuckyShipB:
                if (DecodeData.Get(GAMESTATE.CARD_LUCKY_SHIP, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.LuckyShipS:
                if (DecodeData.Get(GAMESTATE.CARD_LUCKY_SHIP, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.LuckyShipG:
                if (DecodeData.Get(GAMESTATE.CARD_LUCKY_SHIP, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.LuckyShipP:
                if (DecodeData.Get(GAMESTATE.CARD_LUCKY_SHIP, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // Drone tiers read CARD_DRONE_TIME; since each tier is checked on its own entry, an
            // entry for tier G becomes marked as soon as the level reaches 3, even if the S entry
            // was never bought through this market.
            case ClanMarket.DroneLifeTimeB:
                if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.DroneLifeTimeS:
                if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.DroneLifeTimeG:
                if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.DroneLifeTimeP:
                if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // Quest-drop tiers read CARD_QUEST_DROP, the last card family tested here.
            case ClanMarket.QuestItemB:
                if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) >= 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.QuestItemS:
                if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) >= 2)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.QuestItemG:
                if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) >= 3)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.QuestItemP:
                if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) >= 4)
                {
                    inActice.SetActive(true);
                }
                break;
            // Wing entries ask ItemManager.GetSuperWing for wing slots 2 to 5 and treat a return
            // of exactly 1 as owned; any other return value leaves the entry buyable.
            case ClanMarket.WingHalloween:
                if (Singleton<ItemManager>.Instance.GetSuperWing(2) ==1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.WingAngle:
                if (Singleton<ItemManager>.Instance.GetSuperWing(3) == 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.WingHawk:
                if (Singleton<ItemManager>.Instance.GetSuperWing(4) == 1)
                {
                    inActice.SetActive(true);
                }
                break;
            case ClanMarket.WingCanival:
                if (Singleton<ItemManager>.Instance.GetSuperWing(5) == 1)
                {
                    inActice.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Opens a confirmation dialog with a localized question; confirming runs ExchangeItem, the
    /// cancel action is an empty lambda so cancelling changes nothing, and a further localized
    /// string is passed as the dialog's last argument.
    /// </summary>
    public void ConfirmBuy()
    {
        SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_do_you_buy_item), ExchangeItem, () =>
        {
            return;
        }, TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt01"));
    }

    /// <summary>
    /// Reached only through the dialog's confirm path; the result of the purchase is reported to
    /// CallBackSuccess rather than returned here.
    /// </summary>
    void ExchangeItem()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        PopupShop.Instance.Purchase(typePack, price, CallBackSuccess);
    }

    /// <summary>
    /// On failure nothing changes and the entry stays buyable. On success the currency packs are
    /// left unmarked, while every other pack gets its overlay immediately, without waiting for the
    /// next Check.
    /// </summary>
    void CallBackSuccess(bool success)
    {
        if (success)
        {
            
            if(typePack==ClanMarket.Gold500 || typePack == ClanMarket.Crystal1)
            {
                return;
            }
            else
            {
                inActice.SetActive(true);
            }

        }
    }
}
