/*
 * Drives the world boss lobby: boss visuals and HP, a jittering active-player count, a tiered
 * damage reward track, and a turn stock that refills on a timer. Awake reads the boss config and
 * the stored IntervalTime stamp, then either builds the live view or shows the defeated state. In
 * the defeated state it sets isMaxTurnInBossWorld so Update stops ticking. While ticking, each
 * time the stamp passes, Update adds a turn under the PlayerPrefs key TotalTurnPlayBossMode, and
 * CheckOneTime credits the first pass after launch in bulk. PlayBossWorld spends a stored turn,
 * PlayNow spends gold instead, and both load the play scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
public class GameManagerBossWord : MonoBehaviour
{
	public static GameManagerBossWord instance;
	[Header("DataBossView")]
	public Text txtNameBoss;
	public GameObject boss1;
	public GameObject boss2;
	public Sprite openImage;
	public Sprite closeImage;
	public Text txtHpBoss;
	public Text txtUserActive;
	public Text txtTotalScore;
	public Text txtTotalScore1;
	public Button leaderBoard;
	public Image frameHpBoss;
	public Image avatarBoss;
	public GameObject txtDefeat;
	public GameObject effectBoss;
	[Header("Reward")]
	public Button claim;
	public Image reward;
	public Text txtValueAward;
	public Image frameReward;
	public Text txtCurentTarget;
	public Text txtNextTarget;
	[Header("Play")]
	public GameObject play;
	public GameObject countTime;
	public Text Time;
	public GameObject comingSoon;
	public Button playNow;
	public Text txtPricePlayNow;
	public GameObject btnFreeTurn;
	[Header("other")]
	public Text totalTurn;
	public GameObject listReward;
	private bool isCountTime;
	private TimeSpan timeRemaning;
	private DateTime intervalTime;
	/// <summary>
	/// Damage thresholds of the reward track: tier n spans targetReward[n-1] to targetReward[n], so
	/// the 11 entries define 10 tiers.
	/// </summary>
	float[] targetReward = {
		0,
		4000,
		10000,
		20000,
		30000,
		50000,
		80000,
		120000,
		170000,
		250000,
		400000
	};
	/// <summary>
	/// Amount shown for each tier, indexed by tier minus one; ClaimReward's switch grants the
	/// matching gold, crystal or chest counts.
	/// </summary>
	int[] valueReward = { 
		1000,
		2000,
		3000,
		5000,
		1,
		1,
		2,
		2,
		1,
		2
		};
	public List<Sprite> listAvatarReward = new List<Sprite>();
	public List<Image> listTargetAward = new List<Image>();
	public WorldBossConfig dataBossWorld = new WorldBossConfig();
	/// <summary>
	/// Cleared after the first successful leaderboard request, so later opens skip the request.
	/// </summary>
	private bool showLeaderBoard = true; 
	/// <summary>
	/// total turn in boss world
	/// </summary>
	public int freeTurnBoss;

    private void Update()
    {
        // The timer stops once the stock is full or the boss is dead.
        if (!GAMESTATE.isMaxTurnInBossWorld)
        {

            // intervalTime is the moment the next turn is earned.
            timeRemaning = intervalTime - TimeFromToGoogle.Instance.Now();
            if (timeRemaning.TotalSeconds > 0)
            {
                Time.text = string.Format("{0:D2}:{1:D2}", timeRemaning.Minutes, timeRemaning.Seconds);
                // The skip price is 1000 gold per whole remaining minute, floored at 1000: 4:30
                // left costs 4,000, and 0:45 left costs 1,000.
                if (timeRemaning.Minutes > 0)
                    txtPricePlayNow.text = (timeRemaning.Minutes * 1000).ToString("N0");
                else
                    txtPricePlayNow.text = 1000.ToString("N0");
            }
            else if (GAMESTATE.isFirstTimeStart)
            {
                // On the first expiry seen since launch, several waits may have passed while the
                // game was closed, so turns are credited in bulk.
                CheckOneTime();
                Debug.Log("vaof ddaay");
            }
            else if (PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0) >= freeTurnBoss)
            {
                // The stock is already full, so the timer stops and the buttons are refreshed.
                GAMESTATE.isMaxTurnInBossWorld = true;
                CheckCountTime();
                Debug.Log("vaof ddaay");
            }
            else
            {
                Debug.Log("vaof ddaay");
                // Advances from the old stamp rather than from now, so the next wait starts where
                // the last one ended.
                intervalTime = intervalTime.AddMinutes(GAMESTATE.timeWaitForOneTurn);
                WriteTimestamp("IntervalTime", intervalTime);
                PlayerPrefs.SetInt("TotalTurnPlayBossMode", PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0) + 1);
                CheckCountTime();
            }
        }
    }
	void Awake()
	{
		dataBossWorld = GAMESTATE.bossWorld;
		// Boss type 0 shows the first boss; any other value shows the second.
		if (dataBossWorld.bossType == 0)
		{
			boss1.SetActive(true);
			txtNameBoss.text = "ERON DESTROYER";
			boss2.SetActive(false);
		}
		else
		{
			boss1.SetActive(false);
			txtNameBoss.text = "SHADOW COBRA";
			boss2.SetActive(true);
		}
		// VIP level 11 and above caps the stock at 5 turns; others cap it at 3.
		if(ItemManager.vip >= 11)
			freeTurnBoss = 5;
		else
			freeTurnBoss = 3;
		instance = this;
		ItemManager.isHome = false;
		// With no stamp saved, the next turn is due now, so the first Update already takes the
		// expired branch.
		intervalTime = ReadTimestamp("IntervalTime", TimeFromToGoogle.Instance.Now());
		if (!dataBossWorld.dead && GAMESTATE.isBossWorld)
		{
			Debug.Log("vaoday");
			txtTotalScore.text = ((int)ItemManager.totalDameBossWorld).ToString("N0");
			txtTotalScore1.text = ((int)ItemManager.totalDameBossWorld).ToString("N0");
			HandeleUserActive();
			HandleFrameHpBoss();
			CheckReward();
			CheckCountTime();
			comingSoon.SetActive(false);
		}
		else
		{
			Debug.Log("vaoday");
			// A dead boss or inactive boss world blocks the timer in Update.
			GAMESTATE.isMaxTurnInBossWorld = true;
			HandleBossDie();
			txtHpBoss.text = "0/" + dataBossWorld.startHp;
		}
	}

	private void CheckOneTime()
	{
		// Counts one turn for the expired stamp plus one per full wait since then. With a
		// 10-minute wait and timeRemaning at -25 minutes, (10 + 25) / 10 = 3 turns.
		int numWalkInStore = GAMESTATE.timeWaitForOneTurn + (-timeRemaning.Minutes);
		numWalkInStore = numWalkInStore / GAMESTATE.timeWaitForOneTurn;
		Debug.Log(timeRemaning.Minutes);
		if (numWalkInStore == 0)
		{
            return;
        }
		Debug.Log(numWalkInStore);

		int totalTurnTmp = PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0);

		totalTurnTmp += numWalkInStore;
		// The stock is capped at freeTurnBoss; the stamp is left alone because Update no longer
		// ticks.
		if (totalTurnTmp >= freeTurnBoss)
		{
			GAMESTATE.isMaxTurnInBossWorld = true;
			PlayerPrefs.SetInt("TotalTurnPlayBossMode", freeTurnBoss);
			Debug.Log("vaof ddaay");
        }
		else
		{
			Debug.Log("vaof ddaay");
			PlayerPrefs.SetInt("TotalTurnPlayBossMode", totalTurnTmp);
			// Moves the stamp by whole waits only, so partial progress toward the next turn is
			// kept: 3 turns push it 30 minutes, leaving 5 minutes to go.
			intervalTime = intervalTime.AddMinutes(numWalkInStore * GAMESTATE.timeWaitForOneTurn);
			WriteTimestamp("IntervalTime", intervalTime);
			Debug.Log(intervalTime);
		}
		CheckCountTime();
		// Cleared so that later expiries go through Update's one-turn branch.
		GAMESTATE.isFirstTimeStart = false;
	}

	public void FreeTurnByVideo()
	{
		AdmobManager.Instance.ShowVideo(DoneVideo());
	}

	/// <summary>
	/// Passed to ShowVideo as the reward coroutine. Setting FreeTurnByVideo keeps CheckCountTime
	/// from showing the free-turn button again.
	/// </summary>
	IEnumerator DoneVideo()
	{
		yield return new WaitForSeconds(0.01f);
		ItemManager.Instance.SetDailyVideoWatched(1);
		PlayerPrefs.SetInt("FreeTurnByVideo", 1);
		btnFreeTurn.SetActive(false);
		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		// Sets the stock to exactly one turn rather than adding one.
		PlayerPrefs.SetInt("TotalTurnPlayBossMode", 1);
		CheckCountTime();
	}
	void HandleBossDie()
	{
		// Defeated layout: an empty HP bar and hidden play controls, while the reward track still
		// refreshes so reached tiers can be claimed.
		frameHpBoss.fillAmount = 0;
		comingSoon.SetActive(true);
		play.SetActive(false);
		playNow.gameObject.SetActive(false);
		countTime.SetActive(false);
		txtDefeat.SetActive(true);
		CheckReward();
		txtUserActive.text = dataBossWorld.userCount.ToString();
		txtTotalScore.text = ((int)ItemManager.totalDameBossWorld).ToString("N0");
		txtTotalScore1.text = ((int)ItemManager.totalDameBossWorld).ToString("N0");
	}
	void HandeleUserActive()
	{
		// Shows userCount, raised to at least 1000, jittered by up to 2% either way, and
		// reschedules itself every second via Invoke. For userCount 500: the count becomes 1000
		// and value is 20, so the label shows 980 to 1019, since Random.Range's int upper bound is
		// exclusive.
		int numUseActive = dataBossWorld.userCount;
		if (numUseActive < 1000)
		{
			numUseActive = 1000;
		}
		int value = numUseActive * 2 / 100;
		int rand = UnityEngine.Random.Range(-value, value);
		numUseActive += rand;
		txtUserActive.text = numUseActive.ToString("N0");
		Invoke("HandeleUserActive", 1);
	}

	void HandleFrameHpBoss()
	{
		// Casts before dividing so the fill is a fraction rather than integer division.
		float percent = (float)dataBossWorld.currHp / dataBossWorld.startHp;
		txtHpBoss.text = dataBossWorld.currHp.ToString("N0") + "/" + dataBossWorld.startHp.ToString("N0");
		frameHpBoss.fillAmount = percent;
	}

	public void PlayBossWorld()
	{
		FirebaseAnalytics.LogEvent("PlayBossWorld", "Turn", PlayerPrefs.GetInt("TimePlayBossWorld", 0));
		AnalysticManager.Instance.PlayMode(ModePlay.BossWorld);
		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		GAMESTATE.isFirstTimeStart = false;
        // A missing key counts as a full stock; one turn is spent before the scene loads.
        int numTurnsPlayed = PlayerPrefs.GetInt("TotalTurnPlayBossMode", freeTurnBoss);
        PlayerPrefs.SetInt("TotalTurnPlayBossMode", numTurnsPlayed - 1);
		int countPlayBossWorld = PlayerPrefs.GetInt("TimePlayBossWorld", 0);
		PlayerPrefs.SetInt("TimePlayBossWorld", countPlayBossWorld + 1);
		DailyQuestManager.UpdateData(1, TypeDailyQuest.BOSS, 12);
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        WaitScene.Instance.LoadScene("BossWorldPlay");

    }

	void CheckReward()
	{

		// CheckClaimAwardBossWorld holds the next tier to claim, starting at 1; above 10 the track
		// shows Max. At tier 1 with 2,000 damage: the targets are 0 and 4,000, the award is
		// +1,000, and the bar is (2000 - 0) / (4000 - 0) = 0.5.
		int numCheckReward = PlayerPrefs.GetInt("CheckClaimAwardBossWorld", 1);
		if (numCheckReward > targetReward.Length - 1)
		{
			txtCurentTarget.text = "Max";
			txtNextTarget.text = "Max";
			reward.gameObject.SetActive(false);
			claim.gameObject.SetActive(false);
			return;
		}
		txtCurentTarget.text = targetReward[numCheckReward - 1].ToString("N0");
		txtNextTarget.text = targetReward[numCheckReward].ToString("N0");
		txtValueAward.text = "+" + valueReward[numCheckReward - 1].ToString("N0");
		reward.sprite = listAvatarReward[numCheckReward - 1];
		reward.SetNativeSize();
		// Claim appears only once damage reaches the tier's upper target.
		if (ItemManager.totalDameBossWorld >= targetReward[numCheckReward])
		{
			frameReward.fillAmount = 1;
			claim.gameObject.SetActive(true);
		}
		else
		{
			frameReward.fillAmount = (ItemManager.totalDameBossWorld - targetReward[numCheckReward - 1]) / (targetReward[numCheckReward] - targetReward[numCheckReward - 1]);
			claim.gameObject.SetActive(false);
		}
	}
	public void ClaimReward()
	{
		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		int numCheckReward = PlayerPrefs.GetInt("CheckClaimAwardBossWorld", 1);
        Debug.Log(numCheckReward);
		// The tier advances before the grant; at tier 11 it no longer moves and the switch matches
		// no case.
		if (numCheckReward <= targetReward.Length - 1)
		{
			PlayerPrefs.SetInt("CheckClaimAwardBossWorld", numCheckReward + 1);
		}

		switch (numCheckReward)
		{
			case 1:
				GoldInapp.Instance.UpdateGold(1000, CollectGold.BossWorld);
				break;
			case 2:
				GoldInapp.Instance.UpdateGold(2000, CollectGold.BossWorld);
				break;
			case 3:
				GoldInapp.Instance.UpdateGold(3000, CollectGold.BossWorld);
				break;
			case 4:
				GoldInapp.Instance.UpdateGold(5000, CollectGold.BossWorld);
				break;
			case 5:
				ItemManager.Instance.AddNormalChest(1);
				break;
			case 6:
				GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.BossWorld);
				break;
			case 7:
				ItemManager.Instance.AddNormalChest(2);
				break;
			case 8:
				GoldInapp.Instance.UpdateCrystal(2, CollectCrystal.BossWorld);
				break;
			case 9:
				ItemManager.Instance.AddEpicChest(1);
				break;
			case 10:
				ItemManager.Instance.AddEpicChest(2);
				break;
		}
		// Refreshes the track for the new tier.
		CheckReward();
	}

	void CheckCountTime()
	{
		
		int numTurn = PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0);
		// The countdown shows while the stock is below the cap.
		if (numTurn < freeTurnBoss)
		{
			countTime.SetActive(true);
		}
		else
		{
			countTime.SetActive(false);
		}
		// With no turns, the gold Play Now button replaces Play, and the video offer appears
		// unless FreeTurnByVideo is already set.
		if (numTurn <= 0)
		{
			play.SetActive(false);
			playNow.gameObject.SetActive(true);
			Debug.Log(PlayerPrefs.GetInt("FreeTurnByVideo", 0));
			if (PlayerPrefs.GetInt("FreeTurnByVideo", 0) == 0)
				btnFreeTurn.SetActive(true);
		}
		else
		{
			play.SetActive(true);
			playNow.gameObject.SetActive(false);
		}
		totalTurn.text = numTurn.ToString();
	}

	public void PlayNow()
	{
		AnalysticManager.Instance.PlayMode(ModePlay.BossWorld);
		FirebaseAnalytics.LogEvent("PlayBossWorldPlayNow", "Turn", PlayerPrefs.GetInt("TimePlayBossWorld", 0));
		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		GAMESTATE.isFirstTimeStart = false;
		// Same price rule as Update, using the timeRemaning that Update last computed.
		int price = timeRemaning.Minutes * 1000;
		if (price == 0)
		{
			price = 1000;
		}
		if (GoldInapp.Instance.CheckGold(price))
		{
			GoldInapp.Instance.UpdateGold(-price, SpendGold.BossWorld);
			int countPlayBossWorld = PlayerPrefs.GetInt("TimePlayBossWorld", 0);
			PlayerPrefs.SetInt("TimePlayBossWorld", countPlayBossWorld + 1);
			// This local shadows the field, so only the stored stamp changes, one wait from now;
			// Awake reads it back after the scene change. No stored turn is spent.
			DateTime intervalTime = TimeFromToGoogle.Instance.Now().AddMinutes(GAMESTATE.timeWaitForOneTurn);
			WriteTimestamp("IntervalTime", intervalTime); 
			SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
            DailyQuestManager.UpdateData(1, TypeDailyQuest.BOSS, 12);
            WaitScene.Instance.LoadScene("BossWorldPlay");
		}
		else
		{
			// With too little gold, confirming the dialog opens DialogInapp.
			ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold),
								()=>{
									ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(0, true);
								}, null, string.Empty);
		}

	}
	public void CloseListReward()
	{
		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		effectBoss.SetActive(true);
		listReward.SetActive(false);
	}
	public void OpenListReward()
	{
		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		effectBoss.SetActive(false);
		int numReward = PlayerPrefs.GetInt("CheckClaimAwardBossWorld", 1);
		// Marks the current tier's slot with openImage and all others with closeImage, so
		// listTargetAward needs at least 10 entries; after the last tier no slot matches.
		for (int i = 0; i < 10; i++)
		{
			if (numReward - 1 == i)
			{
				listTargetAward[i].sprite = openImage;
			}
			else
			{
				listTargetAward[i].sprite = closeImage;
			}

		}
		listReward.SetActive(true);
	}
	
	public void ShowLeadBoard(){
		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if(showLeaderBoard){
			// If the request reports failure, nothing opens and the next click tries again.
			DungRequestBehaviour.mReadTopBossWorld.RequestTopBossWorld(GAMESTATE.user_id, GAMESTATE.bossWorld.id, (callback)=>{
				if(callback)
				{
					showLeaderBoard = false;
					ABIPlugins.SingletonPopup<UiLeadeboardEndLess>.Instance.Show();
				}
			});
		}else{
			ABIPlugins.SingletonPopup<UiLeadeboardEndLess>.Instance.Show();
		}
	}

	DateTime ReadTimestamp(string key, DateTime defaultValue)
	{
		// Stamps are stored as DateTime.ToBinary text; a missing key reads as "0" and yields
		// defaultValue, while non-numeric text makes Convert.ToInt64 throw.
		long stampValue = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
		if (stampValue == 0)
			return defaultValue;
		else
			return DateTime.FromBinary(stampValue);
	}

	private void WriteTimestamp(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.ToBinary().ToString());
	}
}
