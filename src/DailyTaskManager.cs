/*
 * Tracks the gold earned today in campaign, endless, boss and PvP modes in static fields, each
 * capped at 1000 and mirrored to PlayerPrefs. Start runs the day check only when a non-zero "Day"
 * is stored. A later day or year resets the totals and click flags, while the same day reloads the
 * saved values. GetNotifiCation compares the combined gold with the number of claims in coutMake.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class DailyTaskManager: MonoBehaviour
{
		public static int goldCampaign;
		public static int goldEndless;
		public static int goldBoss;
		public static int goldPVP;
		public static int coutMake;

		void Start ()
		{
				// With no stored day, nothing runs and the statics keep their current values.
				if (PlayerPrefs.GetInt ("Day", 0) != 0) {
						StartCheck ();
				}
		}

		private void StartCheck ()
		{
				DateTime dt = DateTime.Now;
				if (dt.Year == PlayerPrefs.GetInt ("Year", 0)) {
						dt = DateTime.Now;
						// StartNew does not update "Day". So with a stored day of 100 and today
						// 101, the totals reset and the equality check below fails, skipping the
						// reload.
						if (dt.DayOfYear > PlayerPrefs.GetInt ("Day", 0)) {//Next Date
								StartNew ();
						}
						dt = DateTime.Now;
						if (dt.DayOfYear == PlayerPrefs.GetInt ("Day", 0)) {
								UpdateValue ();
						}
				} else {
						dt = DateTime.Now;
						// A new year resets "Day" to 0 and stores the current year before clearing
						// the totals.
						if (dt.Year > PlayerPrefs.GetInt ("Year", 0)) {
								PlayerPrefs.SetInt ("Day", 0);
								PlayerPrefs.SetInt ("Year", DateTime.Now.Year);
								StartNew ();
						}
				}
		}

		private void StartNew ()
		{
				goldPVP = 0;
				goldEndless = 0;
				goldCampaign = 0;
				goldBoss = 0;
				// Writes the zeroed totals back to PlayerPrefs.
				UpdateData (0, 0, 0, 0);
				coutMake = 0;
				PlayerPrefs.SetInt ("ClickOne", 0);
				PlayerPrefs.SetInt ("ClickTwo", 0);
				PlayerPrefs.SetInt ("ClickThree", 0);
				PlayerPrefs.SetInt ("ClickFour", 0);
				PlayerPrefs.SetInt ("CoutMake", 0);
		}

		public static void UpdateValue ()
		{
				goldCampaign = PlayerPrefs.GetInt ("DTCampaign", 0);
				goldEndless = PlayerPrefs.GetInt ("DTEndless", 0);
				goldBoss = PlayerPrefs.GetInt ("DTBoss", 0);
				goldPVP = PlayerPrefs.GetInt ("DTPVP", 0);
				coutMake = PlayerPrefs.GetInt ("CoutMake", 0);
		}
	
		public static void UpdateData (int gCampaign, int gEndless, int gBoss, int gPVP)
		{
				// Each total is capped after adding, so 950 + 100 is stored as 1000.
				goldCampaign += gCampaign;
				if (goldCampaign > 1000)
						goldCampaign = 1000;
				PlayerPrefs.SetInt ("DTCampaign", goldCampaign);
				goldEndless += gEndless;
				if (goldEndless > 1000)
						goldEndless = 1000;
				PlayerPrefs.SetInt ("DTEndless", goldEndless);
				goldBoss += gBoss;
				if (goldBoss > 1000)
						goldBoss = 1000;
				PlayerPrefs.SetInt ("DTBoss", goldBoss);
				goldPVP += gPVP;
				if (goldPVP > 1000)
						goldPVP = 1000;
				PlayerPrefs.SetInt ("DTPVP", goldPVP);

		}

		public static bool GetNotifiCation ()
		{
				// A total of 2500 with one claim gives 1500 >= 1000, which is true. With two
				// claims it is false, and any total under 1000 with no claims is also false.
				if (((goldBoss + goldCampaign + goldEndless + goldPVP) - 1000) >= (coutMake * 1000)) {
						return true;
				}
				return false;
		}

		public static int GetAllGoldMake ()
		{
				return (goldBoss + goldCampaign + goldEndless + goldPVP);
		}
}
