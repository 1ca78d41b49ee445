/*
 * Runs a seven-slot daily reward popup. Show marks the slots before the current day as received
 * and animates the current one. The accept button grants one reward, indexed by
 * HomeController.dayReturn: base gold from goldGift, stacked VIP bonuses and an item that depends
 * on the day. It also saves today's day-of-year, then hides the popup and shows the sale pack.
 */
using DG.Tweening;
using Firebase.Analytics;
using System;
using UnityEngine;
using UnityEngine.UI;


public class UIDailyGift : SingletonPopup<UIDailyGift>
{

	/// <summary>
	/// Base gold for each slot, indexed 0–6 by HomeController.dayReturn; slots 3 and 6 give no gold
	/// here and pay crystals in the switch below.
	/// </summary>
	int[] goldGift = {500,1000,1000,0,1000,2000,0};

	public Image[] listChange;
	public Button btnAccept;
	public Sprite sprReceived;

	/// <summary>
	/// Set by the first accepted click and never cleared in this class, so one popup instance
	/// grants the reward at most once.
	/// </summary>
	bool showDaily;
	// Use this for initialization
	void Start()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
		btnAccept.onClick.AddListener(HanderAcceptButton);
	}
	public void Show(int dayReturn)
	{

		// For example, dayReturn 2 gives slots 0 and 1 the received sprite and starts the Animator
		// on slot 2; listChange needs at least seven entries.
		for (int i = 0; i < 7; i++) {
			if (i < dayReturn) {
				listChange[i].sprite = sprReceived;
			}
			if (i == dayReturn) {
				listChange[i].gameObject.GetComponent<Animator>().enabled = true;
			}
		}
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
		Show();
	}
	void HanderAcceptButton()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// The click sound above plays even when the guard returns.
		if (showDaily)
			return;
		showDaily = true;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_SUCCESS);
		// Stops the highlight animation so the received sprite set next stays visible.
		listChange[HomeController.dayReturn].gameObject.GetComponent<Animator>().enabled = false;
		listChange[HomeController.dayReturn].sprite = sprReceived;
		PlayerPrefs.SetInt("Day", DateTime.Now.DayOfYear);
		Singleton<GoldInapp>.Instance.UpdateGold(goldGift[HomeController.dayReturn], CollectGold.DailyGift);
        // VIP bonuses stack: a tier above 0 adds 1000 gold, above 3 adds a crystal, and above 8
        // repeats the base gold, so slot 1 at tier 9 pays 1000+1000+1000 = 3000 gold plus one
        // crystal.
        if (ItemManager.vip > 0)
            Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.DailyGift);
        if (ItemManager.vip > 3)
            Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.DailyGift);
        if (ItemManager.vip > 8)
            Singleton<GoldInapp>.Instance.UpdateGold(goldGift[HomeController.dayReturn], CollectGold.DailyGift);
        // In each case a VIP tier above 8 doubles the day's item.
        switch (HomeController.dayReturn)
		{
			case 0:
                if (ItemManager.vip > 8)
                    PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 2);
                else
                    PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 1);
                break;
			case 1:
				ItemManager.numPower++;
                if (ItemManager.vip > 8)
                    ItemManager.numPower++;
                Singleton<ItemManager>.Instance.UpdateNumPower();
				break;
			case 2:
				ItemManager.numSuper++;
                if (ItemManager.vip > 8)
                    ItemManager.numSuper++;
                Singleton<ItemManager>.Instance.UpdateNumSuper();
				break;
			case 3:
				Singleton<GoldInapp>.Instance.UpdateCrystal(1,CollectCrystal.DailyGift);
				ItemManager.numShield++;
                if (ItemManager.vip > 8)
                {
                    ItemManager.numShield++;
                    Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.DailyGift);
                }
                Singleton<ItemManager>.Instance.UpdateNumShield();
				break;
			case 4:
				ItemManager.numBoom++;
                if (ItemManager.vip > 8)
                    ItemManager.numBoom++;
                Singleton<ItemManager>.Instance.UpdateNumBoom();
				break;
			case 5:
                PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
                if (ItemManager.vip > 8)
                    PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
                break;
			case 6:
				Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.DailyGift);
				ItemManager.numLife++;
                if (ItemManager.vip > 8)
                {
                    Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.DailyGift);
                    ItemManager.numLife++;
                }
                Singleton<ItemManager>.Instance.UpdateNumLife();
				break;

		}

		// The sale pack and the analytics event run only after the hide completes.
		Hide(() =>
		{
            Singleton<HomeController>.Instance.ActiveSalePack(false, true);
            FirebaseAnalytics.LogEvent("DailyGift", "Value", HomeController.dayReturn);
		});
	}
}
