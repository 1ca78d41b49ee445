/*
 * Clan shop popup with four tabs of goods bought with clan gold. Tab buttons swap sprites and show
 * one market panel chosen by its TypeMarket index. Purchase stores the pack and a completion
 * callback, shows a waiting popup and asks the server to consume clan gold. On success
 * ConsumeGoldCallBack hides the popup with a success text, grants the pack locally through
 * AddItem, refreshes clan gold in ClanHomeManager and reports true. A string reply only hides the
 * waiting popup with that message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;
using Localization;

public class PopupShop : PopupClan
{
	/// <summary>
	/// Set in Awake, so the most recently awakened shop is the one reachable through this field.
	/// </summary>
	public static PopupShop Instance;
	public GridLayoutGroup gridSpecial;
	public GridLayoutGroup gridBasic;
	public GridLayoutGroup gridCard;
	public GridLayoutGroup gridSkin;
	public GridLayoutGroup gridTab;
	
	/// <summary>
	/// Market panels in TypeMarket order; ClickBtn reads indexes 0 to 3, so the list needs at least
	/// four entries.
	/// </summary>
	public List<GameObject> ListMarket = new List<GameObject>();

	/// <summary>
	/// Pack chosen by the last Purchase call; AddItem reads it only when the gold reply arrives, so
	/// a newer Purchase before that reply would make AddItem grant the newer pack.
	/// </summary>
	ClanMarket idPackPurchase;

	public Button btnSpecial;
	public Image imgSpecial;

	public Button btnSkin;
	public Image imgSkin;

	public Button btnCard;
	public Image imgCard;

	public Button btnOther;
	public Image imgOther;

	public Sprite active;
	public Sprite inActive;

	public Text txtMyClanGold;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		// iPad layouts get wider tab cells, more grid spacing and a larger scale for the basic,
		// skin and card grids; other devices keep the layout set in the scene.
		if(ItemManager.isIpad)
		{
			gridTab.cellSize = new Vector2(240,65);

			gridBasic.spacing = new Vector2(40,30);
			gridBasic.GetComponent<RectTransform>().localScale = new Vector3(1.15f,1.15f,1);
			gridSkin.spacing = new Vector2(40,30);
			gridSkin.GetComponent<RectTransform>().localScale = new Vector3(1.15f,1.15f,1);
			
			gridCard.GetComponent<RectTransform>().localScale = new Vector3(1.3f,1.3f,1);

			gridSpecial.spacing = new Vector2(50,0);
		}

		// N0 prints the gold with group separators and no decimals, for example 12345 as 12,345 in
		// an English culture; this file sets the text only here.
		txtMyClanGold.text = GAMESTATE.memberInfo.gold.ToString("N0");

		// Listeners are added in Start, so the tabs do nothing until the object has started; each
		// handler lights its own tab sprite and dims the other three.
		btnSpecial.onClick.AddListener(ClikSpecial);
		btnSkin.onClick.AddListener(ClikSkin);
		btnCard.onClick.AddListener(ClikCard);
		btnOther.onClick.AddListener(ClikOther);
	}

	void ClikSpecial ()
	{
		imgSpecial.sprite = active;
		imgSkin.sprite = inActive;
		imgCard.sprite = inActive;
		imgOther.sprite = inActive;
		ClickBtn(TypeMarket.Special);
	}

	void ClikSkin ()
	{
		imgSpecial.sprite = inActive;
		imgSkin.sprite = active;
		imgCard.sprite = inActive;
		imgOther.sprite = inActive;
		ClickBtn(TypeMarket.Skin);
	}

	void ClikCard ()
	{
		imgSpecial.sprite = inActive;
		imgSkin.sprite = inActive;
		imgCard.sprite = active;
		imgOther.sprite = inActive;
		ClickBtn(TypeMarket.Card);
	}

	void ClikOther ()
	{
		imgSpecial.sprite = inActive;
		imgSkin.sprite = inActive;
		imgCard.sprite = inActive;
		imgOther.sprite = active;
		ClickBtn(TypeMarket.Other);
	}

	/// <summary>
	/// Plays the click sound, then shows only the panel whose list index equals the tab's enum
	/// value and hides every other one of the first four.
	/// </summary>
	void ClickBtn (TypeMarket data) {
		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		for (int i = 0; i < 4; i++)
		{
			if((int)data == i){
				ListMarket[i].SetActive(true);
			}else{
				ListMarket[i].SetActive(false);
			}
		}
	}

	public void Show(){
		base.Show ();
	}

	/// <summary>
	/// Callers pass the pack, its price in clan gold and a callback that receives true once the
	/// item is granted. The ConsumeGoldCallBack method group is passed twice and binds to whichever
	/// overload matches each parameter's delegate type.
	/// </summary>
	public void Purchase(ClanMarket idPack, int price, Action<bool> resultDone)
	{
		this.resultDone = resultDone;
		
		// The waiting popup is hidden again in ConsumeGoldCallBack when the result is true, or in
		// the string overload.
		ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
		idPackPurchase = idPack;
		DungRequestBehaviour.mConsumeClanGold.Request(price, ConsumeGoldCallBack, ConsumeGoldCallBack);
	}

	/// <summary>
	/// Grants the purchased pack on the device after the gold is consumed, first logging the
	/// purchase to analytics with the pack's integer value. Pack values with no case here grant
	/// nothing.
	/// </summary>
	void AddItem()
	{
		AnalysticManager.Instance.BuyItemInShopCLan((int)idPackPurchase);
		switch (idPackPurchase)
		{
		// Currency packs add fixed amounts, 500 gold or 1 crystal, tagged with the clan shop as
		// their source.
		case ClanMarket.Gold500:
			GoldInapp.Instance.UpdateGold(500, 	CollectGold.ShopClan);
			break;
		case ClanMarket.Crystal1:
			GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.ShopClan);
			break;
		// Skin packs store 1 under the SKIN key combined with the skin number from the case label,
		// for example Skin52 writes GAMESTATE.SKIN + 52.
		case ClanMarket.Skin11:
			DecodeData.Set(GAMESTATE.SKIN + 11, 1);
			break;
		case ClanMarket.Skin12:
			DecodeData.Set(GAMESTATE.SKIN + 12, 1);
			break;
		case ClanMarket.Skin21:
			DecodeData.Set(GAMESTATE.SKIN + 21, 1);
			break;
		case ClanMarket.Skin31:
			DecodeData.Set(GAMESTATE.SKIN + 31, 1);
			break;
		case ClanMarket.Skin41:
			DecodeData.Set(GAMESTATE.SKIN + 41, 1);
			break;
		case ClanMarket.Skin51:
			DecodeData.Set(GAMESTATE.SKIN + 51, 1);
			break;
		case ClanMarket.Skin61:
			DecodeData.Set(GAMESTATE.SKIN + 61, 1);
			break;
		case ClanMarket.Skin71:
			DecodeData.Set(GAMESTATE.SKIN + 71, 1);
			break;
		case ClanMarket.Skin81:
			DecodeData.Set(GAMESTATE.SKIN + 81, 1);
			break;
		case ClanMarket.Skin91:
			DecodeData.Set(GAMESTATE.SKIN + 91, 1);
			break;
		case ClanMarket.Skin101:
			DecodeData.Set(GAMESTATE.SKIN + 101, 1);
			break;
		case ClanMarket.Skin13:
			DecodeData.Set(GAMESTATE.SKIN + 13, 1);
			break;
		case ClanMarket.Skin22:
			DecodeData.Set(GAMESTATE.SKIN + 22, 1);
			break;
		case ClanMarket.Skin32:
			DecodeData.Set(GAMESTATE.SKIN + 32, 1);
			break;
		case ClanMarket.Skin42:
			DecodeData.Set(GAMESTATE.SKIN + 42, 1);
			break;
		case ClanMarket.Skin52:
			DecodeData.Set(GAMESTATE.SKIN + 52, 1);
			break;
		case ClanMarket.Skin62:
			DecodeData.Set(GAMESTATE.SKIN + 62, 1);
			break;
		case ClanMarket.Skin72:
			DecodeData.Set(GAMESTATE.SKIN + 72, 1);
			break;
		case ClanMarket.Skin82:
			DecodeData.Set(GAMESTATE.SKIN + 82, 1);
			break;
		// Card packs only ever raise a card's level: B, S, G and P packs stand for levels 1 to 4,
		// SuperTime packs start at 2, and a level already at or above the bought one is kept. For
		// example, with CARD_DAMAGE stored as 3, buying DamageS (2) changes nothing, while DamageP
		// sets it to 4. A missing key reads as 0, so any first purchase applies.
		case ClanMarket.SuperTimeS:
			if (DecodeData.Get(GAMESTATE.CARD_SUPER_TIME, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_SUPER_TIME, 2);
			}
			break;
		case ClanMarket.SuperTimeG:
			if (DecodeData.Get(GAMESTATE.CARD_SUPER_TIME, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_SUPER_TIME, 3);
			}
			break;
		case ClanMarket.SuperTimeP:
			if (DecodeData.Get(GAMESTATE.CARD_SUPER_TIME, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_SUPER_TIME, 4);
			}
			break;
		case ClanMarket.DamageB:
			if (DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_DAMAGE, 1);
			}
			break;
		case ClanMarket.DamageS:
			if (DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_DAMAGE, 2);
			}
			break;
		case ClanMarket.DamageG:
			if (DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_DAMAGE, 3);
			}
			break;
		case ClanMarket.DamageP:
			if (DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_DAMAGE, 4);
			}
			break;
		case ClanMarket.PowerUpB:
			if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_POWER, 1);
			}
			break;
		case ClanMarket.PowerUpS:
			if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_POWER, 2);
			}
			break;
		case ClanMarket.PowerUpG:
			if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_POWER, 3);
			}
			break;
		case ClanMarket.PowerUpP:
			if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_POWER, 4);
			}
			break;
		case ClanMarket.AilenBulletSpeedB:
			if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_SLOW_BULLET, 1);
			}
			break;
		case ClanMarket.AilenBulletSpeedS:
			if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_SLOW_BULLET, 2);
			}
			break;
		case ClanMarket.AilenBulletSpeedG:
			if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_SLOW_BULLET, 3);
			}
			break;
		case ClanMarket.AilenBulletSpeedP:
			if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_SLOW_BULLET, 4);
			}
			break;
		case ClanMarket.AilenSlowDownB:
			if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_SLOW_ENEMY, 1);
			}
			break;
		case ClanMarket.AilenSlowDownS:
			if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_SLOW_ENEMY, 2);
			}
			break;
		case ClanMarket.AilenSlowDownG:
			if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_SLOW_ENEMY, 3);
			}
			break;
		case ClanMarket.AilenSlowDownP:
			if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_SLOW_ENEMY, 4);
			}
			break;
		case ClanMarket.ShiledTimeB:
			if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_SHEILD_TIME, 1);
			}
			break;
		case ClanMarket.ShiledTimeS:
			if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_SHEILD_TIME, 2);
			}
			break;
		case ClanMarket.ShiledTimeG:
			if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_SHEILD_TIME, 3);
			}
			break;
		case ClanMarket.ShiledTimeP:
			if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_SHEILD_TIME, 4);
			}
			break;
		case ClanMarket.BombDamageB:
			if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_BOMB_DAME, 1);
			}
			break;
		case ClanMarket.BombDamageS:
			if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_BOMB_DAME, 2);
			}
			break;
		case ClanMarket.BombDamageG:
			if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_BOMB_DAME, 3);
			}
			break;
		case ClanMarket.BombDamageP:
			if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_BOMB_DAME, 4);
			}
			break;
		case ClanMarket.LuckyShipB:
			if (DecodeData.Get(GAMESTATE.CARD_LUCKY_SHIP, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_LUCKY_SHIP, 1);
			}
			break;
		case ClanMarket.LuckyShipS:
			if (DecodeData.Get(GAMESTATE.CARD_LUCKY_SHIP, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_LUCKY_SHIP, 2);
			}
			break;
		case ClanMarket.LuckyShipG:
			if (DecodeData.Get(GAMESTATE.CARD_LUCKY_SHIP, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_LUCKY_SHIP, 3);
			}
			break;
		case ClanMarket.LuckyShipP:
			if (DecodeData.Get(GAMESTATE.CARD_LUCKY_SHIP, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_LUCKY_SHIP, 4);
			}
			break;
		case ClanMarket.DroneLifeTimeB:
			if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_DRONE_TIME, 1);
			}
			break;
		case ClanMarket.DroneLifeTimeS:
			if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_DRONE_TIME, 2);
			}
			break;
		case ClanMarket.DroneLifeTimeG:
			if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_DRONE_TIME, 3);
			}
			break;
		case ClanMarket.DroneLifeTimeP:
			if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_DRONE_TIME, 4);
			}
			break;
		case ClanMarket.QuestItemB:
			if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) < 1)
			{
				DecodeData.Set(GAMESTATE.CARD_QUEST_DROP, 1);
			}
			break;
		case ClanMarket.QuestItemS:
			if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) < 2)
			{
				DecodeData.Set(GAMESTATE.CARD_QUEST_DROP, 2);
			}
			break;
		case ClanMarket.QuestItemG:
			if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) < 3)
			{
				DecodeData.Set(GAMESTATE.CARD_QUEST_DROP, 3);
			}
			break;
		case ClanMarket.QuestItemP:
			if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) < 4)
			{
				DecodeData.Set(GAMESTATE.CARD_QUEST_DROP, 4);
			}
			break;
		// Wing packs pass the same wing index to SetSuperWing with 1 and then to
		// SetSuperWingUsing, for example 2 for the Halloween wing.
		case ClanMarket.WingHalloween:
		    ItemManager.Instance.SetSuperWing(2, 1);
            ItemManager.Instance.SetSuperWingUsing(2);
		    break;
		case ClanMarket.WingAngle:
		    ItemManager.Instance.SetSuperWing(3, 1);
		    ItemManager.Instance.SetSuperWingUsing(3);
		    break;
		case ClanMarket.WingHawk:
		    ItemManager.Instance.SetSuperWing(4, 1);
		    ItemManager.Instance.SetSuperWingUsing(4);
		    break;
		case ClanMarket.WingCanival:
		    ItemManager.Instance.SetSuperWing(5, 1);
		    ItemManager.Instance.SetSuperWingUsing(5);
		    break;
		}
	}

	/// <summary>
	/// Completion callback stored by Purchase and invoked only after a successful gold consumption.
	/// </summary>
	private Action<bool> resultDone;
		
	/// <summary>
	/// On true the order matters: the item is granted before clan gold is refreshed and before the
	/// caller hears true, so the caller already sees the new ownership.
	/// </summary>
	private void ConsumeGoldCallBack(bool result)
	{
		if (result)
		{
			ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_success"), null, TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt120"));
			AddItem();
			ClanHomeManager.Instance.UpdateClanGold();
			resultDone.Invoke(true);
		}
	}
	
	/// <summary>
	/// Shows the server's message text as-is while hiding the waiting popup; nothing is granted and
	/// resultDone is not called.
	/// </summary>
	private void ConsumeGoldCallBack(string result)
	{
		ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result, null, TSingleton<LocalizationManager>.Instance.GetLocalizedValue("clan_txt120"));
	}
}
