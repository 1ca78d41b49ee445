/*
 * Applies store subscription receipts for three tiers and grants each active tier's daily reward.
 * ReceiveSubscriptionProduct routes by product id. An expired receipt clears the tier's
 * PlayerPrefs active flag. Otherwise the purchase and expiry dates are stored as timestamps, the
 * day counter is reset, the flag is set and the daily award is attempted. Each GetAward method is
 * gated by CheckConditionSub, which allows one claim per day inside the subscription window and
 * clears the flag outside it.
 */
using System;
using ABIPlugins;
using UnityEngine;
using UnityEngine.Purchasing;

public class HandleSubscriptions : Singleton<HandleSubscriptions>
{

    //constants : productId of the products.
    private const string SubGold = "sub_gold_renewable";
	private const string SubCrystal = "sub_crystal_renewable";
	private const string SubLengendary = "sub_legendary_renewable";

	#region functions 

	public void ReceiveSubscriptionProduct(SubscriptionInfo info, string productID, bool buyItem)
    {
		// Product ids other than the three constants are ignored.
		switch (productID)
		{
			case SubGold:
				HandleGoldSub(info, buyItem);
				break;
			case SubCrystal:
				HandleCrystalSub(info, buyItem);
				break;
			case SubLengendary:
				HandleLengendarySub(info, buyItem);
				break;
					}
    }

    private void HandleGoldSub(SubscriptionInfo info, bool buyItem)
    {
        // An expired receipt only clears the flag; stored dates and counters stay.
        if (info.isExpired() == Result.True)
        {
			PlayerPrefs.SetInt("Golden_Subscription", 0);
            return;
        }
        DateTime timeGetSub = info.getPurchaseDate();
		// Stamps are keyed by the enum name, with a TimeGet prefix for the purchase date;
		// CheckConditionSub reads the same keys.
		TimeFromToGoogle.Instance.WriteTimeStamp("TimeGet" + SubscriptionState.GoldenSubscription.ToString(), timeGetSub);
		DateTime timeClose = info.getExpireDate();
		TimeFromToGoogle.Instance.WriteTimeStamp(SubscriptionState.GoldenSubscription.ToString(), timeClose);
		DecodeData.Set("NewGoldSub", 1);
		// The day counter restarts for each fresh receipt, so the claim that follows counts as day
		// 1.
		PlayerPrefs.SetInt("TotalDayInGoldSubscription", 0);
		Debug.Log(" Golden_Subscription" + PlayerPrefs.GetInt("Golden_Subscription", 0));
		PlayerPrefs.SetInt("Golden_Subscription", 1);
		GetAwardSubGold();
	}

	public void GetAwardSubGold(){
		
		if (!CheckConditionSub(SubscriptionState.GoldenSubscription))
			return;
			// popup reward and close
			UIRewardSub.Instance.Show(1);
			// Recording the collect time makes later calls on the same day fail the daily check in
			// CheckConditionSub.
			TimeFromToGoogle.Instance.WriteTimeStamp("TimeCollectAward" + SubscriptionState.GoldenSubscription.ToString(), TimeFromToGoogle.Instance.TimeGoogle());
			PlayerPrefs.SetInt("TotalDayInGoldSubscription", PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0) + 1);
			// Daily gold award: 15,000 gold plus 2 each of power and super.
			GoldInapp.Instance.UpdateGold(15000, CollectGold.Subscription);
			ItemManager.numPower += 2;
			ItemManager.Instance.UpdateNumPower(false);
			ItemManager.numSuper += 2;
			ItemManager.Instance.UpdateNumSuper(false);

	}
	private void HandleCrystalSub(SubscriptionInfo info, bool buyItem)
    {
        if (info.isExpired() == Result.True)
        {
			PlayerPrefs.SetInt("Crystal_Subcription", 0);
            return;
        }
		DateTime timeGetSub = info.getPurchaseDate();
		TimeFromToGoogle.Instance.WriteTimeStamp("TimeGet" + SubscriptionState.CrystalSubcription.ToString(), timeGetSub);
		DateTime timeClose = info.getExpireDate();
		TimeFromToGoogle.Instance.WriteTimeStamp(SubscriptionState.CrystalSubcription.ToString(), timeClose);
		DecodeData.Set("NewCrystalSub", 1);
		Debug.Log(" Crystal_Subcription" + PlayerPrefs.GetInt("Crystal_Subcription", 0));
		PlayerPrefs.SetInt("TotalDayInCrystalSubscription", 0);
		// Here the award is attempted before the active flag is set; CheckConditionSub reads
		// timestamps, not this flag.
		GetAwardSubCrytal();
		PlayerPrefs.SetInt("Crystal_Subcription", 1);
	}
	public void GetAwardSubCrytal(){
		
		if (!CheckConditionSub(SubscriptionState.CrystalSubcription))
			return;
			// popup reward and close
			UIRewardSub.Instance.Show(2);
			TimeFromToGoogle.Instance.WriteTimeStamp("TimeCollectAward" + SubscriptionState.CrystalSubcription.ToString(), TimeFromToGoogle.Instance.TimeGoogle());
			PlayerPrefs.SetInt("TotalDayInCrystalSubscription", PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0) + 1);
			// Daily crystal award: 20 crystals plus 2 each of boom and shield.
			GoldInapp.Instance.UpdateCrystal(20, CollectCrystal.Subscription);
			ItemManager.numBoom += 2;
			ItemManager.Instance.UpdateNumBoom(false);
			ItemManager.numShield += 2;
			ItemManager.Instance.UpdateNumShield(false);
	}

	private void HandleLengendarySub(SubscriptionInfo info, bool buyItem)
    {
        if (info.isExpired() == Result.True)
        {
			PlayerPrefs.SetInt("Legendary_Subscription", 0);
            return;
        }
	    DateTime timeGetSub = info.getPurchaseDate();
		TimeFromToGoogle.Instance.WriteTimeStamp("TimeGet" + SubscriptionState.LegendarySubscription.ToString(), timeGetSub);
		DateTime timeClose = info.getExpireDate();
		TimeFromToGoogle.Instance.WriteTimeStamp(SubscriptionState.LegendarySubscription.ToString(), timeClose);
		DecodeData.Set("NewLegendarySub", 1);
		Debug.Log(" Legendary_Subscription" + PlayerPrefs.GetInt("Legendary_Subscription", 0));
		PlayerPrefs.SetInt("TotalDayInLegendarySubscription", 0);
		PlayerPrefs.SetInt("Legendary_Subscription", 1);
		GetAwardSublegendary();
	}
	public void GetAwardSublegendary(){
		
		if (!CheckConditionSub(SubscriptionState.LegendarySubscription))
			return;

			// popup reward and close
			UIRewardSub.Instance.Show(3);
			TimeFromToGoogle.Instance.WriteTimeStamp("TimeCollectAward" + SubscriptionState.LegendarySubscription.ToString(), TimeFromToGoogle.Instance.TimeGoogle());
			PlayerPrefs.SetInt("TotalDayInLegendarySubscription", PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0) + 1);
			// Daily legendary award: 3 epic chests, 3 normal chests and 2 lives.
			ItemManager.Instance.AddEpicChest(3);
			ItemManager.Instance.AddNormalChest(3);
			ItemManager.numLife += 2;
			ItemManager.Instance.UpdateNumLife(false);
	}

	#endregion

	// function for checking condition for sub award
	public bool CheckConditionSub(SubscriptionState _sunscription)
	{
		// Missing expiry or purchase stamps default to now, which passes the window test; a
		// missing collect stamp defaults to a fixed past date, so the first claim is allowed.
		DateTime timeClose = TimeFromToGoogle.Instance.ReadTimeStamp(_sunscription.ToString(), TimeFromToGoogle.Instance.TimeGoogle());
		DateTime timeGetSub = TimeFromToGoogle.Instance.ReadTimeStamp("TimeGet" + _sunscription.ToString(), TimeFromToGoogle.Instance.TimeGoogle());
		//check to collect
		DateTime TimeToCollect = TimeFromToGoogle.Instance.ReadTimeStamp("TimeCollectAward" + _sunscription.ToString(), new DateTime(2018, 6, 6, 15, 0, 0));
		Debug.Log("TimeClose" + timeClose + " TimeGet" + timeGetSub + "TimeCollect" + TimeToCollect + "TimeNow" + TimeFromToGoogle.Instance.TimeGoogle());

		//check : not collected today
		if (TimeToCollect.Day != TimeFromToGoogle.Instance.TimeGoogle().Day)
		{
			var dif1 = TimeToCollect - TimeFromToGoogle.Instance.TimeGoogle();
			if (dif1.TotalSeconds > 0)
				return false;
		}
		else {
			return false;
		}

		//check : subscription still running, with 5 mins tolerance
		
			var dif2 = TimeFromToGoogle.Instance.TimeGoogle() - timeGetSub;
			// The active window has 300 seconds of slack at each end: the purchase may be up to 5
			// minutes after now and the expiry up to 5 minutes before it. An expiry 10 minutes ago
			// gives -600 seconds and falls through.
			if (dif2.TotalSeconds >= (-300))
			{
				if ((timeClose - TimeFromToGoogle.Instance.TimeGoogle()).TotalSeconds > (-300))
					return true;
			}

			//default
			if (_sunscription == SubscriptionState.GoldenSubscription)
			{
				Debug.Log("Out Of date Gold================");
				PlayerPrefs.SetInt("Golden_Subscription", 0);
			}
			else if (_sunscription == SubscriptionState.CrystalSubcription)
			{
				Debug.Log("Out Of date Crystal================");
				PlayerPrefs.SetInt("Crystal_Subcription", 0);
			}
			else if (_sunscription == SubscriptionState.LegendarySubscription)
			{
				Debug.Log("Out Of date Legendary================");
				PlayerPrefs.SetInt("Legendary_Subscription", 0);
				
			}

			return false;
	}
}
