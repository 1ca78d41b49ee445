/*
 * Drives the daily quest panel, which has three parts: six quest slots, milestone chests unlocked
 * at 1, 3 and 5 claimed quests, and a track of video-watch milestones. Quest state lives in
 * PlayerPrefs under PREF_CLAIM_ITEM_QUEST plus a 1-based slot number: 0 shows a Go button, 1 shows
 * Claim and 2 shows Done. Start refreshes DailyQuestManager, then fills the video track and the
 * quest slots. Each claim writes its new state first, grants the reward, then calls CheckComplete
 * and UIQuest.instance.CheckNotiDailyQuest so the markers and notification badge match the stored
 * counts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Localization;
using System.Collections.Generic;
using ABIPlugins;

public class UIDailyQuest : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened panel, so other scripts reach the live panel
	/// through it.
	/// </summary>
	public static UIDailyQuest instance;
	public List<QuestItem> listQuest;
	public Sprite sprBtnGo;
	public Sprite sprBtnClaim;
	public Sprite sprBtnDone;

	/// <summary>
	/// Milestone chest buttons for 1, 3 and 5 claimed quests; CheckComplete unlocks them and
	/// ShowRewardDailyQuest locks them again after a claim.
	/// </summary>
	public Button btnClaimStep1, btnClaimStep3, btnClaimStep5;
	/// <summary>
	/// Start overwrites these labels with the doubled amounts when ItemManager.vip is above 9,
	/// matching the extra grants in ShowRewardDailyQuest.
	/// </summary>
	public Text txtGoldReward1, txtGoldReward3, txtGoldReward5, txtCrystalReward3, txtCrystalReward5;
	public GameObject vip;

	public Text txtQuestComplete;
	/// <summary>
	/// Progress markers, one per claimed quest; CheckComplete lights at most five of them, and the
	/// first unlit one after the claimed ones pulses as the next target.
	/// </summary>
	public List<GameObject> questCompleted;

	/// <summary>
	/// Quest definitions indexed by quest id minus one, because the ids held by DailyQuestManager
	/// start at 1.
	/// </summary>
	List<DailyQuest> dailyQuest;
	/// <summary>
	/// The quest id for each slot in fixed order: campaign, boss, endless, pvp, other, social. It
	/// is rebuilt on every LoadDataToUI call.
	/// </summary>
	List<int> indexQuest;
	/// <summary>
	/// Navigation code for each slot, read by ClickClaimItemQuest with the slot's 1-based index
	/// minus one and handed to GoToScene.
	/// </summary>
	public List<int> goScene;

	/// <summary>
	/// Set by OnApplicationPause and read by OpenTwitter to tell whether an app URL actually left
	/// the game.
	/// </summary>
	bool mIsAppLeft;

	//VIDEO_PROGRESS
	[Header("Video Progress")]
	public Image imgProgressVideo;
	public Button[] btnClaimVideo;
	public GameObject[] objWatchNow;
	public Text[] txtNumberVideo;//Text number video
	public Text[] txtRewardVideo;// Text Reward
	public Image[] imgRewardVideo;
	public Sprite sprGold, sprCrystal;
	public Sprite sprEnableReward;
	public Sprite sprDisableReward;

	/// <summary>
	/// Default reward amounts per video milestone; SetInfoVideoReward replaces them with the parsed
	/// remote values before any claim reads them.
	/// </summary>
	int[] valueRewardVideo = new int[] { 1000, 2000, 1 };
	/// <summary>
	/// Default watch counts needed per milestone; the last entry is also the divisor for the
	/// progress bar.
	/// </summary>
	int[] valueNumberVideo = new int[] { 1, 5, 10 };

	public Text txtVideoWatched;
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Stays true while this panel exists and is cleared in OnDestroy.
		ItemManager.isShowDailyQuest = true;
		if (ItemManager.vip > 9)
		{
			vip.SetActive(true);
			txtGoldReward1.text = "1000";
			txtGoldReward3.text = "3000";
			txtGoldReward5.text = "2";
			txtCrystalReward3.text = "2";
			txtCrystalReward5.text = "2";
		}
		// Runs before the UI reads any quest values, so progress and quest choices are current for
		// this visit.
		DailyQuestManager.instance.CheckTimePlay();//LoadData
		SetInfoVideoReward();
		LoadDataToUI();
	}

	void OnDestroy()
	{
		ItemManager.isShowDailyQuest = false;
	}

	public void LoadDataToUI()
	{
		dailyQuest = LoadDataJson.instance.listDailyQuest;
		indexQuest = new List<int>();
		goScene = new List<int>();
		indexQuest.Add(DailyQuestManager.campain_Quest);
		indexQuest.Add(DailyQuestManager.boss_Quest);
		indexQuest.Add(DailyQuestManager.endless_Quest);
		indexQuest.Add(DailyQuestManager.pvp_Quest);
		indexQuest.Add(DailyQuestManager.other_Quest);
		indexQuest.Add(DailyQuestManager.social_Quest);
		for (int i = 0; i < listQuest.Count; i++)
		{
			// The lookup converts the slot's 1-based quest id to a list index. Example: a campaign
			// quest id of 3 reads dailyQuest[2].
			goScene.Add(dailyQuest[indexQuest[i] - 1].go);
			// The first five slots pass the target count, formatted with thousands separators,
			// into the localized name; the social slot has no count.
			if (i < 5)
			{
				listQuest[i].txtNameQuest.text = LocalizationManager.Instance.GetLocalizedValue(dailyQuest[indexQuest[i] - 1].name, (dailyQuest[indexQuest[i] - 1].require.ToString("n0")));
			}
			else
			{
				listQuest[i].txtNameQuest.text = LocalizationManager.Instance.GetLocalizedValue(dailyQuest[indexQuest[i] - 1].name);
			}

			// A missing key reads as 0, so a slot with no stored state shows the Go button.
			switch (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (i + 1)))
			{
				case 0:
					listQuest[i].btnClaim.GetComponent<Image>().sprite = sprBtnGo;
					listQuest[i].btnClaim.interactable = true;
					listQuest[i].txtClaim.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_go);
					// Only unfinished quests show partial progress; claimable and done slots are
					// drawn full.
					listQuest[i].imgProgress.fillAmount = GetProgressByQuest(i + 1);

					break;

				case 1:
					listQuest[i].btnClaim.GetComponent<Image>().sprite = sprBtnClaim;
					listQuest[i].btnClaim.interactable = true;
					listQuest[i].txtClaim.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_claim);
					listQuest[i].imgProgress.fillAmount = 1;
					listQuest[i].animClaim.enabled = true;

					break;

				case 2:
					listQuest[i].btnClaim.GetComponent<Image>().sprite = sprBtnDone;
					listQuest[i].btnClaim.interactable = false;
					listQuest[i].txtClaim.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_done);
					listQuest[i].imgProgress.fillAmount = 1;

					break;

				default:
					break;
			}
		}

		CheckComplete();
	}

	/// <summary>
	/// Returns current value divided by the required value for the quest in the given 1-based slot.
	/// Example: campaign value 2 with require 5 gives 0.4. An unknown slot returns 0.
	/// </summary>
	float GetProgressByQuest(int indexTypeQuest)
	{
		float valueProgress = 0;
		switch (indexTypeQuest)
		{
			case 1: // QUEST CAMPAIN
				valueProgress = (float)DailyQuestManager.campain_Value / dailyQuest[DailyQuestManager.campain_Quest - 1].require;
				break;
			case 2: // QUEST BOSS
				valueProgress = (float)DailyQuestManager.boss_Value / dailyQuest[DailyQuestManager.boss_Quest - 1].require;
				break;
			case 3: // QUEST ENDLESS
				valueProgress = (float)DailyQuestManager.endless_Value / dailyQuest[DailyQuestManager.endless_Quest - 1].require;
				break;
			case 4: // QUEST PVP
				valueProgress = (float)DailyQuestManager.pvp_Value / dailyQuest[DailyQuestManager.pvp_Quest - 1].require;
				break;
			case 5:// QUEST OTHER
				// Quest id 32 keeps its value in units 60 times smaller than require, so it is
				// divided by 60 first. Example: 1800 / 60 = 30 against require 60 gives 0.5.
				if (DailyQuestManager.other_Quest == 32)
				{
					float valueTimePlay = DailyQuestManager.other_Value / 60.0f;
					valueProgress = valueTimePlay / dailyQuest[DailyQuestManager.other_Quest - 1].require;
				}
				else {
					valueProgress = (float)DailyQuestManager.other_Value / dailyQuest[DailyQuestManager.other_Quest - 1].require;
				}

				break;
			case 6:// QUEST SOCIAL
				valueProgress = (float)DailyQuestManager.social_Value / dailyQuest[DailyQuestManager.social_Quest - 1].require;
				break;
		}

		return valueProgress;
	}

	/// <summary>
	/// The index is the 1-based slot number. State 0 navigates to the quest's target, state 1
	/// claims the reward, and state 2 does nothing.
	/// </summary>
	public void ClickClaimItemQuest(int index)
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		switch (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + index, 0))
		{
			case 0:
				GoToScene(goScene[index - 1]);
				break;
			case 1:
				// State 2 is stored before the reward is granted, so a second tap on the same slot
				// falls to the default branch.
				PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + index, 2);
				listQuest[index - 1].animClaim.enabled = false;
				listQuest[index - 1].btnClaim.interactable = false;
				// Resets the scale that the pulse animation may have left changed when it was
				// stopped.
				listQuest[index - 1].btnClaim.GetComponent<RectTransform>().localScale = Vector3.one;
				listQuest[index - 1].btnClaim.GetComponent<Image>().sprite = sprBtnDone;
				listQuest[index - 1].txtClaim.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_done);
				ShowRewardItemDaily();
				// Every claimed quest also adds 100 clan points, on top of the 500 gold from
				// ShowRewardItemDaily.
				Singleton<DungRequestBehaviour>.Instance.ContributeClanPoint(ClanPointSupply.DailyQuest, 100);
				switch (index)
				{
					case 1:
						Singleton<AnalysticManager>.Instance.DailyTaskDone(DailyQuestManager.campain_Quest);
						break;
					case 2:
						Singleton<AnalysticManager>.Instance.DailyTaskDone(DailyQuestManager.boss_Quest);
						break;
					case 3:
						Singleton<AnalysticManager>.Instance.DailyTaskDone(DailyQuestManager.endless_Quest);
						break;
					case 4:
						Singleton<AnalysticManager>.Instance.DailyTaskDone(DailyQuestManager.pvp_Quest);
						break;
					case 5:
						Singleton<AnalysticManager>.Instance.DailyTaskDone(DailyQuestManager.other_Quest);
						break;
					case 6:
						Singleton<AnalysticManager>.Instance.DailyTaskDone(DailyQuestManager.social_Quest);
						break;
				}

				// Re-counts claimed quests so the markers and milestone buttons take in this
				// claim.
				CheckComplete();
				UIQuest.instance.CheckNotiDailyQuest();
				break;

			default:
				break;
		}
	}

	void ShowRewardItemDaily()
	{
		Singleton<GoldInapp>.Instance.UpdateGold(500, CollectGold.DailyQuest); UIRewardAll.instance.ShowGold(500, false);
	}

	IEnumerator WaitShowReward()
	{
		yield return new WaitForSeconds(0.1f);
		ShowRewardItemDaily();
	}

	/// <summary>
	/// Maps a quest's navigation code to a destination. Several codes raise a static
	/// DailyQuestManager flag before loading a scene, so codes 1, 2 and 3 reach the same scene and
	/// differ only by the flag. Social codes record their quest progress right away, then open an
	/// external page and store a PlayerPrefs marker. Unknown codes do nothing.
	/// </summary>
	void GoToScene(int scene)
	{
		switch (scene)
		{
			case 1:
				Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
				break;
			case 2:
				DailyQuestManager.isGoBoss = true;

				Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
				break;
			case 3:
				DailyQuestManager.isGoEndless = true;
				Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
				break;
			case 4:
				Singleton<WaitScene>.Instance.LoadScene("EndlessChose");
				break;
			case 5:
				Singleton<WaitScene>.Instance.LoadScene("Upgrade");
				break;
			case 6:
				DailyQuestManager.isGoSpin = true;
				Singleton<WaitScene>.Instance.LoadScene("Home");
				break;
			case 7:
				// Progress is recorded on the click itself, before the external page opens, since
				// nothing here confirms the action was done.
				DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 34);
				// Uses the native app's URL scheme when that package is installed, and the web
				// page otherwise.
				if (checkPackageAppIsPresent("com.facebook.katana"))
				{
					Application.OpenURL("fb://page/1000000000000001");
				}
				else
				{
					Application.OpenURL("https://www.facebook.com/page/1000000000000001");
				}

				PlayerPrefs.SetInt("LikeFacebookFanpage", 1);
				break;
			case 8:
				DailyQuestManager.isGoInvite = true;
				Singleton<WaitScene>.Instance.LoadScene("Home");
				break;
			case 9:
				DailyQuestManager.isGoVideo = true;
				SingletonPopup<DialogInapp>.Instance.Show(0, true);
				break;
			case 10:
				DailyQuestManager.isGoChest = true;
				Singleton<WaitScene>.Instance.LoadScene("Home");
				break;
			case 11:
				SingletonPopup<DialogInapp>.Instance.Show(3, true);
				break;
			case 12:
				DailyQuestManager.isGoMiniship = true;
				Singleton<WaitScene>.Instance.LoadScene("Upgrade");
				break;
			case 13:
				Singleton<WaitScene>.Instance.LoadScene("Home");
				break;
			case 14:
				DailyQuestManager.isGoBossWorld = true;
				Singleton<WaitScene>.Instance.LoadScene("Home");
				break;
			case 15:
				DailyQuestManager.isGoChat = true;
				Singleton<WaitScene>.Instance.LoadScene("Home");
				break;
			case 16:
				DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 41);
				if (checkPackageAppIsPresent("com.facebook.katana"))
				{
					Application.OpenURL("fb://group/1000000000000002");
				}
				else
				{
					Application.OpenURL("https://www.facebook.com/groups/1000000000000002");
				}

				PlayerPrefs.SetInt("JoinFacebookGroup", 1);
				break;
			case 17:
				DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 43);
				Application.OpenURL("market://details?id=com.example.spacegame");
				PlayerPrefs.SetInt("RateGameStore", 1);
				break;
			case 18:
				DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 42);
				Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
				PlayerPrefs.SetInt("SubcribeYoutube", 1);
				break;
			case 19:
				SingletonPopup<MoreAdsControllerPopup>.Instance.Show();
				DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 44);

				break;
			case 20:
				// Code 20 reuses a stored user id to restore identity, reconnect chat and set up
				// the clan; with no stored id it asks the player to enter a name.
				if (!string.IsNullOrEmpty(PlayerPrefs.GetString("currentID")))
				{
					GAMESTATE.user_id = PlayerPrefs.GetString("currentID");
					GAMESTATE.name = PlayerPrefs.GetString("NameUser", string.Empty);
					ChatHandler.Instance.Disconnected();
					Singleton<DungRequestBehaviour>.Instance.InitClan();
				}
				else
				{
					SingletonPopup<UIInputName>.Instance.Show();
				}
				break;
			case 21:
				StartCoroutine(OpenTwitter());
				PlayerPrefs.SetInt("FollowTwitter", 1);
				DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 45);
				break;
		}
	}

	/// <summary>
	/// Tries the app URL scheme, then waits one second. If a pause happened in that time, the app
	/// is taken to have opened and the flag is cleared; otherwise the web profile opens as a
	/// fallback.
	/// </summary>
	IEnumerator OpenTwitter()
	{
		Application.OpenURL("twitter:///user?screen_name=ExampleSpaceGame");
		yield return new WaitForSeconds(1);
		if (mIsAppLeft)
		{
			mIsAppLeft = false;
		}
		else
		{
			Application.OpenURL("http://www.twitter.com/ExampleSpaceGame");
		}
	}

	/// <summary>
	/// Sets the flag on both pause and resume, since the argument is ignored.
	/// </summary>
	void OnApplicationPause(bool inIsPause)
	{
		mIsAppLeft = true;
	}
	/// <summary>
	/// Asks the Android PackageManager for installed packages through JNI and compares each package
	/// name with the argument, returning true at the first exact match.
	/// </summary>
	bool checkPackageAppIsPresent(string package)
	{

		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject apps = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int size = apps.Call<int>("size");
		for (int i = 0; i < size; i++)
		{
			AndroidJavaObject app = apps.Call<AndroidJavaObject>("get", i);
			string pkg = app.Get<string>("packageName");
			if (pkg.CompareTo(package) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Grants the milestone reward first. Then, for steps that allow it, a random roll may offer a
	/// video that grants the same reward a second time.
	/// </summary>
	public void ClickClaimDailyQuest(int step)
	{
		ShowRewardDailyQuest(step);
		if (CheckShowButtonX2Reward(step))
		{
			// Random.Range with int arguments returns 0 to 99, so a rate of 30 gives a 30 in 100
			// chance of the x2 offer.
			int odd = UnityEngine.Random.Range(0, 100);
			if (odd < ItemManager.rate_DailyTask_X2Reward)
			{
				UIRewardAll.instance.ShowVideoX2(WaitShowReward2(step), "X2DailyQuest", true);
			}
		}
		
		UIQuest.instance.CheckNotiDailyQuest();
	}
	
	/// <summary>
	/// Steps 3 and 5 each have their own remote on/off switch; step 1 never offers x2, and any
	/// stored VIP value above 0 turns the offer off.
	/// </summary>
	private bool CheckShowButtonX2Reward(int step)
	{
		// VIP giảm tỉ lệ xuất hiện = 0
		if (DecodeData.Get(GAMESTATE.VIP, 0) > 0)
			return false;
		
		if (step == 1)
		{
			return false;
		}
		else if (step == 3 && ItemManager.on_off_DailyTask_X2Reward_Task3 == 1)
		{
			return true;
		}
		else if (step == 5 && ItemManager.on_off_DailyTask_X2Reward_Task5 == 1)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Runs after the x2 video. It counts that video toward the daily video track, then grants the
	/// step again under the x2 sources, so the player ends with twice the base amounts.
	/// </summary>
	IEnumerator WaitShowReward2(int step)
	{
		
		yield return new WaitForSeconds(0.1f);
		Singleton<ItemManager>.Instance.SetDailyVideoWatched(1);
		ShowRewardDailyQuest(step, true);
	}

	/// <summary>
	/// Grants and displays the reward for milestone step 1, 3 or 5, then stores it as claimed and
	/// locks its button; other step values do nothing. isX2Reward changes only the source tags and
	/// logs the video view.
	/// </summary>
	void ShowRewardDailyQuest(int step, bool isX2Reward = false)
	{
		CollectGold collectGold = CollectGold.Campaign;
		CollectCrystal collectCrystal = CollectCrystal.Achievement;
		
		if (isX2Reward)
		{
			collectGold = CollectGold.DailyQuestX2;
			collectCrystal = CollectCrystal.DailyQuestX2;
			Singleton<AnalysticManager>.Instance.VideoWatched("X2DailyQuest"); 
		}
		else
		{
			collectGold = CollectGold.DailyQuest;
			collectCrystal = CollectCrystal.DailyQuest;
		}
		switch (step)
		{
			case 1:

				Singleton<GoldInapp>.Instance.UpdateGold(500, collectGold);
				// VIP above 9 grants a second 500, and the popup shows the 1000 total.
				if (ItemManager.vip > 9)
				{
					Singleton<GoldInapp>.Instance.UpdateGold(500, collectGold);
					UIRewardAll.instance.ShowGold(1000, false);
				}
				else
				{
					UIRewardAll.instance.ShowGold(500, false);
				}

				PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1, 1);
				btnClaimStep1.interactable = false;
				btnClaimStep1.GetComponent<Image>().sprite = sprDisableReward;
				btnClaimStep1.GetComponent<Animator>().enabled = false;
				btnClaimStep1.GetComponent<RectTransform>().localScale = Vector3.one;

				break;
			case 3:

				Singleton<GoldInapp>.Instance.UpdateGold(1500, collectGold);
				Singleton<GoldInapp>.Instance.UpdateCrystal(1, collectCrystal);
				if (ItemManager.vip > 9)
				{
					Singleton<GoldInapp>.Instance.UpdateGold(1500, collectGold);
					Singleton<GoldInapp>.Instance.UpdateCrystal(1, collectCrystal);

					// Displayed amounts equal the granted totals: 1500 gold twice is 3000, and 1
					// crystal twice is 2.
					int[] itemID = new int[] { 1, 2 };
					int[] itemValue = new int[] { 3000, 2 };
					UIRewardAll.instance.ShowItem(itemID, itemValue, false, false, 0, null, 0);
				}
				else
				{
					int[] itemID = new int[] { 1, 2 };
					int[] itemValue = new int[] { 1500, 1 };
					UIRewardAll.instance.ShowItem(itemID, itemValue, false, false, 0, null, 0);
				}

				PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3, 1);
				btnClaimStep3.interactable = false;
				btnClaimStep3.GetComponent<Image>().sprite = sprDisableReward;
				btnClaimStep3.GetComponent<Animator>().enabled = false;
				btnClaimStep3.GetComponent<RectTransform>().localScale = Vector3.one;
				break;
			case 5:
				Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.DailyQuest);
				Singleton<GoldInapp>.Instance.UpdateCrystal(1, collectCrystal);
				if (ItemManager.vip > 9)
				{
					Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.DailyQuest);
					Singleton<GoldInapp>.Instance.UpdateCrystal(1, collectCrystal);

					int[] itemID = new int[] { 24, 2 };
					int[] itemValue = new int[] { 2, 2 };
					UIRewardAll.instance.ShowItem(itemID, itemValue, false, false, 0, null, 0);
				}
				else
				{
					int[] itemID = new int[] { 24, 2 };
					int[] itemValue = new int[] { 1, 1 };
					UIRewardAll.instance.ShowItem(itemID, itemValue, false, false, 0, null, 0);
				}

				PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5, 1);
				btnClaimStep5.interactable = false;
				btnClaimStep5.GetComponent<Image>().sprite = sprDisableReward;
				btnClaimStep5.GetComponent<Animator>().enabled = false;
				btnClaimStep5.GetComponent<RectTransform>().localScale = Vector3.one;
				break;
		}
	}

	/// <summary>
	/// Counts slots 1 to 6 in state 2 only; quests that are finished but not yet claimed (state 1)
	/// are not counted.
	/// </summary>
	int CountQuestDone()
	{
		int count = 0;
		for (int i = 1; i <= 6; i++)
		{
			if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i) > 1)
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Redraws the markers and unlocks milestone buttons from the claimed count. Example: with 2
	/// claimed, markers 0 and 1 turn solid and marker 2 pulses. With 5 or more, all five markers
	/// are solid and none pulse.
	/// </summary>
	void CheckComplete()
	{
		txtQuestComplete.text = CountQuestDone().ToString();

		if (CountQuestDone() == 0)
		{
			questCompleted[0].SetActive(true);
			questCompleted[0].GetComponent<Animator>().enabled = true;
		}
		else if (CountQuestDone() >= 5)
		{
			for (int i = 0; i < 5; i++)
			{
				questCompleted[i].SetActive(true);
				questCompleted[i].GetComponent<Animator>().enabled = false;
				questCompleted[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);

			}
		}
		else
		{
			for (int i = 1; i <= CountQuestDone(); i++)
			{
				questCompleted[i - 1].SetActive(true);
				questCompleted[i - 1].GetComponent<Animator>().enabled = false;
				questCompleted[i - 1].GetComponent<Image>().color = new Color(1, 1, 1, 1);

				questCompleted[i].SetActive(true);
				questCompleted[i].GetComponent<Animator>().enabled = true;
			}

		}

		Debug.Log("CountQuestDone:" + CountQuestDone());

		// Milestones unlock at 1, 3 and 5 claimed quests. Below a threshold the button is left as
		// it is; above it, a stored claim flag keeps it locked.
		if (CountQuestDone() >= 1)
		{
			if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1, 0) == 0)
			{
				btnClaimStep1.interactable = true;
				btnClaimStep1.GetComponent<Image>().sprite = sprEnableReward;
				btnClaimStep1.GetComponent<Animator>().enabled = true;
			}
			else
			{
				btnClaimStep1.interactable = false;
			}
		}

		if (CountQuestDone() >= 3)
		{
			if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3, 0) == 0)
			{
				btnClaimStep3.interactable = true;
				btnClaimStep3.GetComponent<Image>().sprite = sprEnableReward;
				btnClaimStep3.GetComponent<Animator>().enabled = true;
			}
			else
			{
				btnClaimStep3.interactable = false;
			}
		}

		if (CountQuestDone() >= 5)
		{
			if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5, 0) == 0)
			{
				btnClaimStep5.interactable = true;
				btnClaimStep5.GetComponent<Image>().sprite = sprEnableReward;
				btnClaimStep5.GetComponent<Animator>().enabled = true;
			}
			else
			{
				btnClaimStep5.interactable = false;
			}
		}
	}

	/// <summary>
	/// Parses the first three entries of the comma-separated remote strings for rewards and watch
	/// counts. It then draws each milestone as claimable, already claimed, or still needing videos,
	/// and finally fills the track bar.
	/// </summary>
	public void SetInfoVideoReward()
	{
		Debug.Log(VideoWhereAvailable());
		txtVideoWatched.text = Singleton<ItemManager>.Instance.GetDailyVideoWatched().ToString();
		string[] reward = ItemManager.daily_video_reward.Split(',');
		string[] numberVideo = ItemManager.daily_video_number_stage.Split(',');
		for (int i = 0; i < 3; i++)
		{
			valueRewardVideo[i] = int.Parse(reward[i]);
			// Amounts above 10 are gold and the rest are crystals. Example: "1000,2000,5" shows
			// 1000 gold, 2000 gold and x5 crystal.
			if (valueRewardVideo[i] > 10)
			{
				imgRewardVideo[i].sprite = sprGold;
				txtRewardVideo[i].text = valueRewardVideo[i].ToString("n0");
			}
			else
			{
				imgRewardVideo[i].sprite = sprCrystal;
				txtRewardVideo[i].text = "x" + valueRewardVideo[i].ToString();
			}
			valueNumberVideo[i] = int.Parse(numberVideo[i]);
			txtNumberVideo[i].text = numberVideo[i];

			Debug.Log("DAILY VIDEO _ valueRewardVideo:" + valueRewardVideo[i]);
			Debug.Log("DAILY VIDEO _ valueNumberVideo:" + valueNumberVideo[i]);

			if (Singleton<ItemManager>.Instance.GetDailyVideoWatched() >= valueNumberVideo[i]) // Neu da xem du so lan video
			{
				//Neu chua nhan reward moc
				if (Singleton<ItemManager>.Instance.GetDailyVideoClaimed(i) == 0)
				{
					btnClaimVideo[i].GetComponent<Animator>().enabled = true;
					btnClaimVideo[i].GetComponent<Image>().sprite = sprEnableReward;
					objWatchNow[i].SetActive(true);
					objWatchNow[i].GetComponentInChildren<Text>().text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_claim);
				}
				else //Neu da nhan roi tat animator
				{
					btnClaimVideo[i].GetComponent<Animator>().enabled = false;
					btnClaimVideo[i].GetComponent<RectTransform>().localScale = Vector3.one;
					objWatchNow[i].SetActive(false);
					btnClaimVideo[i].GetComponent<Image>().sprite = sprDisableReward;
					btnClaimVideo[i].interactable = false;
				}
			}
			else                                                          //Meaning not seen enough videos
			{
				objWatchNow[i].SetActive(true);
				// The button stays tappable below the threshold so ClickClaimVideo can send the
				// player somewhere to watch a video.
				btnClaimVideo[i].interactable = true;
				objWatchNow[i].GetComponentInChildren<Text>().text = "Watch Now";
				btnClaimVideo[i].GetComponent<Image>().sprite = sprDisableReward;

			}
		}
		//Visualize the progress
		float valueProgress = 1f / valueNumberVideo[2];
		Debug.Log("valueProgress:" + valueProgress + " " + Singleton<ItemManager>.Instance.GetDailyVideoWatched());
		imgProgressVideo.fillAmount = valueProgress * Singleton<ItemManager>.Instance.GetDailyVideoWatched();
	}

	/// <summary>
	/// Does nothing for a milestone already claimed. Once enough videos are watched it grants gold
	/// or crystals by the same above-10 rule, marks the milestone claimed and redraws the panel;
	/// before that it routes the player to a video source.
	/// </summary>
	public void ClickClaimVideo(int index)
	{
		SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (Singleton<ItemManager>.Instance.GetDailyVideoClaimed(index) == 0)
		{
			if (Singleton<ItemManager>.Instance.GetDailyVideoWatched() >= valueNumberVideo[index])
			{
				if (valueRewardVideo[index] > 10)
				{
					Singleton<GoldInapp>.Instance.UpdateGold(valueRewardVideo[index], CollectGold.DailyVideoReward);
					UIRewardAll.instance.ShowGold(valueRewardVideo[index], false);
				}
				else
				{
					Singleton<GoldInapp>.Instance.UpdateCrystal(valueRewardVideo[index], CollectCrystal.DailyVideoReward);
					UIRewardAll.instance.ShowCrystal(valueRewardVideo[index], false);
				}
				Singleton<ItemManager>.Instance.SetDailyVideoClaimed(index, 1);
				Debug.Log("Claim:" + Singleton<ItemManager>.Instance.GetDailyVideoClaimed(index));
				UIQuest.instance.CheckNotiDailyQuest();
				SetInfoVideoReward();
			}
			else
			{
				switch (this.VideoWhereAvailable())
				{
					case 0://Video on map World
						Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
						break;

					case 1://Show in-app dialog
						SingletonPopup<DialogInapp>.Instance.Show(0, true);
						break;

					case 2://Wheel free
						SingletonPopup<SpinController>.Instance.Show();
						break;
					default:
						break;
				}

			}
		}
	}

	/// <summary>
	/// Picks a video source. 1 means the free-gold countdown has run out, and a missing timestamp
	/// counts as run out because it defaults to now. Otherwise 2 is chosen when the ClaimVideoNew
	/// key is 0 or absent, and 0 in every other case.
	/// </summary>
	int VideoWhereAvailable()
	{
		int whereAvailable = 0;

		System.DateTime timeLabel = Singleton<ItemManager>.Instance.ReadTimestamp("CountDownFreeGold", Singleton<TimeFromToGoogle>.Instance.Now());
		System.TimeSpan intervalGold = timeLabel - Singleton<TimeFromToGoogle>.Instance.Now();
		Debug.Log(Singleton<ItemManager>.Instance.secFreeSpin + " " + PlayerPrefs.GetInt("ClaimVideoNew", 0));



		// A zero or negative remaining time means the countdown has ended.
		if (intervalGold.TotalSeconds <= 0)
		{
			whereAvailable = 1;
		}
		else if (PlayerPrefs.GetInt("ClaimVideoNew", 0) == 0)
		{
			whereAvailable = 2;
		}
		else
		{
			whereAvailable = 0;
		}

		return whereAvailable;
	}

}
