/*
 * Runs three timed subscription tiers (golden, crystal, legendary) on top of PlayerPrefs.
 * GetSubscription starts a tier with a close date and grants its one-time award and first daily
 * award. InitSubscriptionManager grants later daily awards, but only while CheckSubscription
 * confirms the tier is still open and not yet paid today. Reward amounts are three-entry arrays
 * indexed by a variant taken from remote config at purchase; the variant is saved so daily awards
 * reuse it. Start, AffterCheck and GetSubscription also pick a tier to recommend, rotating daily
 * and skipping owned tiers, and publish it in the static showSubscription.
 */
using System;
using UnityEngine;
public class ClientSubscriptionManager : Singleton<ClientSubscriptionManager>
{
	/// <summary>
	/// Tier to recommend, or Nothing when all three tiers are active; shared statically and
	/// rewritten by Start, AffterCheck and GetSubscription.
	/// </summary>
	public static SubscriptionState showSubscription;

    /// <summary>
    /// Variant index read from remote config and set only in GetSubscription. The one-time award
    /// methods read it, so they must run after that call. It must be 0, 1 or 2 to index the
    /// three-entry reward arrays.
    /// </summary>
    int subControler;

	/// <summary>
	/// Each reward array holds one amount per variant. One-time awards index it by subControler and
	/// daily awards by the saved variant; e.g. variant 1 pays 8000 daily gold.
	/// </summary>
	public int[] oneTimeGold = { 20000, 20000, 20000 };

	public int[] dailyGold = { 3000, 8000, 10000 };

	public int[] dailyPower = { 1, 2, 2 };

	public int[] dailySuper = { 1, 2, 2 };

	public int[] oneTimeCrystal = { 30, 25, 25 };

	public int[] dailyCrystal = { 5, 12, 15 };

	public int[] dailyBomd = { 1, 2, 2 };

	public int[] dailyShield = { 1, 2, 2 };

	public int[] oneTimeNormal = { 10, 10, 10 };

	public int[] oneTimeEpic = { 10, 10, 10 };

	public int[] dailyNormal = { 1, 3, 4 };

	public int[] dailyEpic = { 1, 3, 4 };

	public int[] dailyHeart = { 1, 2, 2 };

    /// <summary>
    /// Subscription length in days per variant: variant 0 lasts 30 days, 1 lasts 10 and 2 lasts 7.
    /// </summary>
    public int[] daySub = { 30, 10, 7 };

    /// <summary>
    /// Marks the recommended tier as shown by setting FirstShow plus the state's name to 1;
    /// AffterCheck repeats the same step for a later refresh.
    /// </summary>
    public void Start()
    {
        showSubscription = CheckHasSubscription();
        if (showSubscription != SubscriptionState.Nothing)
        {
            PlayerPrefs.SetInt("FirstShow" + showSubscription, 1);
        }
    }
    public void AffterCheck()
    {
        showSubscription = CheckHasSubscription();
        if (showSubscription != SubscriptionState.Nothing)
        {
            PlayerPrefs.SetInt("FirstShow" + showSubscription, 1);
        }
    }
	/// <summary>
	/// Grants at most one daily award per active tier per call. Each daily award raises that tier's
	/// day counter by one. Once the counter passes 30, the tier flag is cleared and no more awards
	/// follow; e.g. a counter of 31 skips the award and turns the flag off.
	/// </summary>
	public void InitSubscriptionManager()
	{
		if (PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0) <= 30)
		{
			// The flag is tested first, so CheckSubscription, which stamps the award day, runs
			// only for tiers marked active.
			if (PlayerPrefs.GetInt("Golden_Subscription") == 1 && CheckSubscription(SubscriptionState.GoldenSubscription))
			{
				GetDailyAwardByGoldenSubscription();
			}
		}
		else
		{
			PlayerPrefs.SetInt("Golden_Subscription", 0);
		}

		if (PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0) <= 30)
		{
			if (PlayerPrefs.GetInt("Crystal_Subcription") == 1 && CheckSubscription(SubscriptionState.CrystalSubcription))
			{
				GetDailyAwardByCrystalSubscription();
			}
		}
		else
		{
			PlayerPrefs.SetInt("Crystal_Subcription", 0);
		}

		if (PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0) <= 30)
		{
			if (PlayerPrefs.GetInt("Legendary_Subscription") == 1 && CheckSubscription(SubscriptionState.LegendarySubscription))
			{
				GetDailyAwardLegendarySubscription();
			}
		}
		else
		{
			PlayerPrefs.SetInt("Legendary_Subscription", 0);
		}
	}

	/// <summary>
	/// Returns true at most once per day per tier while the close time lies ahead, stamping TimeGet
	/// on success so a second call that day returns false. Missing timestamps default to now. A
	/// missing TimeGet therefore matches today and returns false at once. A missing close time
	/// leaves no positive time remaining.
	/// </summary>
	public bool CheckSubscription(SubscriptionState _sunscription)
	{
		DateTime timeClose = ReadTimestamp(_sunscription.ToString(), TimeFromToGoogle.Instance.Now());
		DateTime timeGet = ReadTimestamp("TimeGet" + _sunscription.ToString(), TimeFromToGoogle.Instance.Now());
		// An award already taken today ends the check early without touching the tier flag.
		if (timeGet.Day == TimeFromToGoogle.Instance.Now().Day)
		{
			return false;
		}
		// Needs the last award to lie in the past and the close time in the future; failing either
		// falls through and clears the tier flag.
		if ((TimeFromToGoogle.Instance.Now() - timeGet).TotalMinutes > 0 && (timeClose - TimeFromToGoogle.Instance.Now()).TotalMinutes > 0)
		{
			WriteTimestamp("TimeGet" + _sunscription.ToString(), TimeFromToGoogle.Instance.Now());
			return true;
		}

		// An expired tier has its flag set to 0, so InitSubscriptionManager and CountSubscription
		// stop treating it as active.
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
    /// <summary>
    /// Starts or restarts a tier. The close time is now plus daySub for the remote variant; e.g.
    /// variant 2 closes in 7 days. TimeGet is stamped with now before the awards, so a
    /// CheckSubscription later that day returns false and the first daily award is not paid twice.
    /// </summary>
    public void GetSubscription(SubscriptionState _sunscription)
    {
        subControler = FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.subscription_controller);

        var time = TimeFromToGoogle.Instance.Now();
        // The remote value indexes daySub directly, so it must be 0, 1 or 2.
        var timeX = time.AddDays(daySub[subControler]);

        DateTime DateToPrefs;
        DateToPrefs = TimeFromToGoogle.Instance.Now();

        WriteTimestamp(_sunscription.ToString(), timeX);
        Debug.Log("timeclose" + ReadTimestamp(_sunscription.ToString(), TimeFromToGoogle.Instance.Now()));
        WriteTimestamp("TimeGet" + _sunscription.ToString(), DateToPrefs);
        if (_sunscription == SubscriptionState.GoldenSubscription)
        {
            // The variant is saved before the daily award runs because that method reads it back
            // instead of using subControler. The day counter reset to 0 becomes 1 after that first
            // daily award.
            DecodeData.Set("TypeGoldSub", subControler);
            PlayerPrefs.SetInt("Golden_Subscription", 1);
            PlayerPrefs.SetInt("TotalDayInGoldSubscription", 0);
            GetAwardByGoldenSubscriptionOneTime();
            GetDailyAwardByGoldenSubscription();
        }
        else if (_sunscription == SubscriptionState.CrystalSubcription)
        {
            DecodeData.Set("TypeCrystalSub", subControler);
            PlayerPrefs.SetInt("Crystal_Subcription", 1);
            PlayerPrefs.SetInt("TotalDayInCrystalSubscription", 0);
            GetAwardByCrystalSubscriptionOneTime();
            GetDailyAwardByCrystalSubscription();
        }
        else if (_sunscription == SubscriptionState.LegendarySubscription)
        {
            DecodeData.Set("TypeLegendarySub", subControler);
            PlayerPrefs.SetInt("Legendary_Subscription", 1);
            PlayerPrefs.SetInt("TotalDayInLegendarySubscription", 0);
            GetAwardByLegendarySubscriptionOneTime();
            GetDailyAwardLegendarySubscription();
        }
        showSubscription = CheckHasSubscription();
        if (showSubscription != SubscriptionState.Nothing)
        {
            PlayerPrefs.SetInt("FirstShow" + showSubscription, 1);
        }
    }

    /// <summary>
    /// Adds the one-time gold, then shows a panel whose gold figure includes the daily gold
    /// GetSubscription pays right after; e.g. variant 1 shows 20000 + 8000 = 28000. Item ids and
    /// amounts are paired by position.
    /// </summary>
    public void GetAwardByGoldenSubscriptionOneTime()
    {
        GoldInapp.Instance.UpdateGold(oneTimeGold[subControler], CollectGold.Subscription);

        int[] items = { 1, 3, 4 };
        int[] num = { oneTimeGold[subControler] + dailyGold[subControler], dailyPower[subControler], dailySuper[subControler] };

        UIRewardAll.instance.ShowItem(items, num, false, false);
    }

    /// <summary>
    /// Counts tier flags equal to 1. A tier that has expired still counts until CheckSubscription
    /// or InitSubscriptionManager clears its flag.
    /// </summary>
    public int CountSubscription()
    {
        int result = 0;
        if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
        {
            result++;
        }
        if (PlayerPrefs.GetInt("Crystal_Subcription") == 1)
        {
            result++;
        }
        if (PlayerPrefs.GetInt("Legendary_Subscription") == 1)
        {
            result++;
        }
        return result;
    }

    /// <summary>
    /// Reads the variant saved at purchase (0 if none was saved) and bumps the day counter that
    /// InitSubscriptionManager compares with 30. It then pays gold and adds power and super counts,
    /// calling the matching ItemManager update after each static count change.
    /// </summary>
    public void GetDailyAwardByGoldenSubscription()
	{
        int typeSub = DecodeData.Get("TypeGoldSub", 0);
		PlayerPrefs.SetInt("TotalDayInGoldSubscription", PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0) + 1);
		GoldInapp.Instance.UpdateGold(dailyGold[typeSub], CollectGold.Subscription);
		ItemManager.numPower += dailyPower[typeSub];
		ItemManager.Instance.UpdateNumPower(false);
		ItemManager.numSuper += dailySuper[typeSub];
		ItemManager.Instance.UpdateNumSuper(false);
	}

	/// <summary>
	/// Follows the golden one-time pattern: the shown crystal figure already includes the first
	/// daily crystal, e.g. variant 0 shows 30 + 5 = 35.
	/// </summary>
	public void GetAwardByCrystalSubscriptionOneTime()
	{
		GoldInapp.Instance.UpdateCrystal(oneTimeCrystal[subControler], CollectCrystal.Subscription);

        int[] items = { 2, 7, 5 };
        int[] num = { oneTimeCrystal[subControler] + dailyCrystal[subControler], dailyBomd[subControler], dailyShield[subControler] };

        UIRewardAll.instance.ShowItem(items, num, false, false);
	}

	/// <summary>
	/// Uses the saved variant and the same day counter rule as the golden daily award, paying
	/// crystal plus bomb and shield counts.
	/// </summary>
	public void GetDailyAwardByCrystalSubscription()
	{
        int typeSub = DecodeData.Get("TypeCrystalSub", 0);
        PlayerPrefs.SetInt("TotalDayInCrystalSubscription", PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0) + 1);
		GoldInapp.Instance.UpdateCrystal(dailyCrystal[typeSub], CollectCrystal.Subscription);
		ItemManager.numBoom += dailyBomd[typeSub];
		ItemManager.Instance.UpdateNumBoom(false);
		ItemManager.numShield += dailyShield[typeSub];
		ItemManager.Instance.UpdateNumShield(false);
	}

	/// <summary>
	/// Adds the one-time epic and normal chests. The shown chest counts include the first daily
	/// chests, e.g. variant 1 shows 10 + 3 = 13 of each.
	/// </summary>
	public void GetAwardByLegendarySubscriptionOneTime()
	{
        Debug.Log("vào đây không");
        ItemManager.Instance.AddEpicChest(oneTimeEpic[subControler]);
		ItemManager.Instance.AddNormalChest(oneTimeNormal[subControler]);

        int[] items = { 25, 24, 6 };
        int[] num = { oneTimeEpic[subControler] + dailyEpic[subControler], oneTimeNormal[subControler] + dailyNormal[subControler], dailyHeart[subControler] };

        UIRewardAll.instance.ShowItem(items, num, false, false);
	}

	/// <summary>
	/// Daily legendary award for the saved variant: bumps the day counter, adds epic and normal
	/// chests, then raises the life count and refreshes it.
	/// </summary>
	public void GetDailyAwardLegendarySubscription()
	{
		int typeSub = DecodeData.Get("TypeLegendarySub", 0);
		PlayerPrefs.SetInt("TotalDayInLegendarySubscription", PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0) + 1);
		ItemManager.Instance.AddEpicChest(dailyEpic[typeSub]);
		ItemManager.Instance.AddNormalChest(dailyNormal[typeSub]);
		ItemManager.numLife += dailyShield[typeSub];
		ItemManager.Instance.UpdateNumLife(false);
	}

    /// <summary>
    /// Rotates a persisted value through 1, 2, 3 and back to 1. It advances once when the current
    /// year, month or day is later than the stored lastDay. The first call ever stores 1 and
    /// returns golden. The advanced value is not saved here; CheckHasSubscription saves its final
    /// choice into DayShowSub.
    /// </summary>
    private SubscriptionState ShowRecommentSub()
	{
		int num = PlayerPrefs.GetInt("DayShowSub", 0);
		if (num == 0)
		{
			PlayerPrefs.SetInt("DayShowSub", ++num);
			WriteTimestamp("lastDay",TimeFromToGoogle.Instance.Now());
			return SubscriptionState.GoldenSubscription;
		}

		DateTime dateTimeNow = TimeFromToGoogle.Instance.Now();
		DateTime lastDay = ReadTimestamp("lastDay", TimeFromToGoogle.Instance.Now());

		// Year, then month, then day are compared separately; each branch does the same
		// advance-and-stamp step.
		if (dateTimeNow.Year > lastDay.Year)
		{
			if (num == 3)
			{
				num = 1;
			}
			else
			{
				num++;
			}
			WriteTimestamp("lastDay", dateTimeNow);
			return (SubscriptionState)num;
		}
		else if (dateTimeNow.Month > lastDay.Month)
		{
			if (num == 3)
			{
				num = 1;
			}
			else
			{
				num++;
			}
			WriteTimestamp("lastDay", dateTimeNow);
			return (SubscriptionState)num;
		}
		else if (dateTimeNow.Day > lastDay.Day)
		{
			if (num == 3)
			{
				num = 1;
			}
			else
			{
				num++;
			}
			WriteTimestamp("lastDay", dateTimeNow);
			return (SubscriptionState)num;
		}
		else
		{
			// Same day as lastDay: the stored value comes back unchanged.
			return (SubscriptionState)num;
		}
	}
    /// <summary>
    /// Starts from the rotation value and walks forward cyclically past tiers whose flag is 1,
    /// checking at most all three. The first unowned tier is saved to DayShowSub and returned;
    /// Nothing comes back when all three are owned. E.g. rotation 2 with crystal owned and
    /// legendary not gives 3. The checks pair 1 with the golden flag, 2 with crystal and 3 with
    /// legendary.
    /// </summary>
    private SubscriptionState CheckHasSubscription()
    {
        int day =(int)ShowRecommentSub();

        if (day == 1)
        {
            if (PlayerPrefs.GetInt("Golden_Subscription", 0) == 1)
            {
                day = 2;
                if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1)
                {
                    day = 3;
                    if (PlayerPrefs.GetInt("Legendary_Subscription", 0) == 1)
                    {
                        // All three owned: nothing is saved, so DayShowSub keeps its earlier
                        // value.
                        return SubscriptionState.Nothing;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("DayShowSub", day);
                        return (SubscriptionState)day;
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("DayShowSub", day);
                    return (SubscriptionState)day;
                }
            }
            else
            {
                PlayerPrefs.SetInt("DayShowSub", day);
                return (SubscriptionState)day;
            }
        }
        else if (day == 2)
        {
            if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1)
            {
                day = 3;
                if (PlayerPrefs.GetInt("Legendary_Subscription", 0) == 1)
                {
                    day = 1;
                    if (PlayerPrefs.GetInt("Golden_Subscription", 0) == 1)
                    {
                        return SubscriptionState.Nothing;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("DayShowSub", day);
                        return (SubscriptionState)day;
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("DayShowSub", day);
                    return (SubscriptionState)day;
                }
            }
            else
            {
                PlayerPrefs.SetInt("DayShowSub", day);
                return (SubscriptionState)day;
            }
        }
        else if (day == 3)
        {
            if (PlayerPrefs.GetInt("Legendary_Subscription", 0) == 1)
            {
                day = 1;
                if (PlayerPrefs.GetInt("Golden_Subscription", 0) == 1)
                {
                    day = 2;
                    if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1)
                    {
                        return SubscriptionState.Nothing;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("DayShowSub", day);
                        return (SubscriptionState)day;
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("DayShowSub", day);
                    return (SubscriptionState)day;
                }
            }
            else
            {
                PlayerPrefs.SetInt("DayShowSub", day);
                return (SubscriptionState)day;
            }
        }
        // Reached only when the rotation value is outside 1 to 3.
        return SubscriptionState.Nothing;
    }
    /// <summary>
    /// Timestamps are stored as the string form of DateTime.ToBinary. A missing, empty or zero
    /// value yields defaultValue; any other number is turned back into a DateTime with FromBinary.
    /// </summary>
    public DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        string text = PlayerPrefs.GetString(key, "0");
        if (string.IsNullOrEmpty(text))
        {
            text = "0";
        }
        long num = Convert.ToInt64(text);
        if (num == 0L)
        {
            return defaultValue;
        }
        return DateTime.FromBinary(num);
    }
    /// <summary>
    /// Counterpart of ReadTimestamp; ToBinary keeps the DateTime's kind, so a round trip restores
    /// it.
    /// </summary>
    private void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
