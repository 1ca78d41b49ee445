/*
 * Runs the end-of-match PvP result dialog. In Start it records the win or loss in clan tour,
 * achievement, daily quest and streak counters, then fills the wave, match time, award and point
 * texts and picks which option group to show. It reads the match setup from
 * PvPGameFlowHandler.Instance.Config and from static counters in ItemManager, AchivermentManager
 * and DailyQuestManager, so a win raises the streaks and a loss resets them. OnEnable and
 * OnDisable tie the floating ad and the dark background to the dialog's visibility. The public
 * replay methods let callers update the replay area after the dialog is built.
 */
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class MultiDialogWinLose : MonoBehaviour {
	public GameObject x2Reward;
	public Text replay, replayMsg;
	public Button replayBtn;
	public GameObject testBug;
	public HorizontalLayoutGroup layoutAward;
	public GameObject normalGroup;

	public Text totalPoint, wave, gold, award, bonusPoint;
	public ImageChange awardIcon;

	/// <summary>
	/// The three flags must be set before Start runs. Start reads all of them once, and ShowBonus
	/// reads isWin again.
	/// </summary>
	public bool isWin = false;
	public bool isClanTour = false;
	public bool isPvPTeam = false;

	// Use this for initialization
	void Start () {

		// When player in "Find Clan" match, always update clan tour data after match
		if (isClanTour) {
			// Both clan tour requests go out for a win or a loss. Only the local win counts below
			// depend on the result.
			DungRequestBehaviour.mReadClanTourConfig.Request ();
			DungRequestBehaviour.mPushClanTourResult.Request (isWin);
			if (isWin) {
				//! increase win count for his and his clan results
				GAMESTATE.clanTourInfo.mine.winCount ++;
				GAMESTATE.clanTourInfo.myClan.winCount ++;
			}
		}
		PvPGameConfig t_config = PvPGameFlowHandler.Instance.Config;

		if (isWin) {
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_VICTORY2, false);
            DailyQuestManager.countPVPWin += 1;
			// Only two-player matches take the opponent check and the x2 item check. Any other
			// player count raises the consecutive-win counter unconditionally.
			if (t_config.maxPlayer == 2) {
				PVPPointCalculator t_PVPPointCalculator = new PVPPointCalculator ();
				//! exclude this match then calc, the play count > 1
				if (t_PVPPointCalculator.GetPlayCountThisOpponent (RoomManager.opponentId) <= 1) {
					AchivermentManager.timeWinPVPConsecutive++;
				}

				// This x2 check runs before the award block further down passes -1 to
				// SetPVPMatchX2, so it sees the item count as it stood before this match.
				if( ItemManager.Instance.GetPVPMatchX2() <= 0 )
				{
					ItemManager.pvpWinConsecutive++; // for UFO achivement

				}
				
			} else {
				//! win one vs other NPC
				AchivermentManager.timeWinPVPConsecutive++;
			}
		    Singleton<AchivermentManager>.Instance.UpdateData();
			// The daily quest fires only when the streak equals exactly 2. A third win in a row
			// does not trigger it again.
			if (DailyQuestManager.countPVPWin == 2) {
			    DailyQuestManager.UpdateData(2, TypeDailyQuest.PVP, 23);
			}
            if (t_config.betType == BetType.Crystal) {
                UIRewardAll.instance.ShowOnlyAnim(TypeRewardAll.CRYSTAL);
            }else
            UIRewardAll.instance.ShowOnlyAnim(TypeRewardAll.GOLD);
        } else {
			// A loss resets all three streak counters, then refreshes achievements before the
			// defeat music plays.
			ItemManager.pvpWinConsecutive = 0;
			DailyQuestManager.countPVPWin = 0;

			AchivermentManager.timeWinPVPConsecutive = 0;
		    Singleton<AchivermentManager>.Instance.UpdateData();
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT, false);
        }

		// Update Wave Reach
		if (isPvPTeam) {
			wave.text = PvPGameFlowHandler.Instance.PVPController.LocalPlayer.wave + string.Empty;
			// The gold text shows the match time, formatted with n0. That format groups thousands
			// and rounds away decimals, so 12345.6 becomes 12,346 in an en-US culture.
			gold.text = PvPGameFlowHandler.Instance.TotalMatchTime.ToString("n0");
		} else {
			wave.text = LevelManager.Instance.GetWave() + string.Empty;
			gold.text = PvPGameFlowHandler.Instance.TotalMatchTime.ToString("n0");
		}

		if (award != null) {
			// The amount comes from the config either way. The x2 branch only recolours the text
			// and shows x2Reward, and t_amount is never doubled here.
			int t_amount = GameManager.CalculateWinAmount(t_config, isPvPTeam);

			if( ItemManager.Instance.GetPVPMatchX2() > 0 && t_config.maxPlayer == 2 )
			{
				// apply x2 reward
				award.color = Color.yellow;

				if (x2Reward != null) {
					x2Reward.SetActive (true);
				}

				ItemManager.Instance.SetPVPMatchX2( -1 );
			}

			award.text = t_amount.ToString ("n0");
		}

		if (awardIcon != null) {
            // Icon index 0 is used for crystal bets, and 1 for every other bet type.
            awardIcon.ChangeImageUI( (t_config.betType == BetType.Crystal) ? 0 : 1, false);
		}

		if (layoutAward != null) {
			layoutAward.enabled = true;
		}

		UIGameplay.instance.bgDark.SetActive(true);
		// ShowUI flips endGameSuccess one second later, while the bonus and total texts fill at
		// once.
		StartCoroutine(ShowUI());
		ShowBonus();
		ShowTotal();

        // The play count goes up for every match, win or loss. This is the second or third
        // UpdateData call in Start.
        AchivermentManager.timesPlayPVP += 1;
        Singleton<AchivermentManager>.Instance.UpdateData();
        DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 22);

        // With two players, normalGroup is hidden in Arena mode or when chat or a replay follows
        // the match, and shown otherwise. Matches with any other player count always show it.
        if (t_config.maxPlayer == 2) {
			if(ItemManager.pvpMode == PvPMode.PVPArena )
			{
				// Arena mode always not have options
				if (normalGroup != null) {
					normalGroup.SetActive (false);
				}
			}
			else if (InGameChatManager.Instance.IsGoChatAfterMatch () || InGameChatManager.Instance.IsReplayAfterMatch ()) {
				if (normalGroup != null) {
					normalGroup.SetActive (false);
				}
			}
			else {
				if (normalGroup != null) {
					normalGroup.SetActive (true);
				}
			}
		}
		else {
			if (normalGroup != null) {
				normalGroup.SetActive (true);
			}
		}

		if (testBug != null) {
			// testBug mirrors ItemManager.forceWinTest on each dialog start.
			testBug.SetActive( ItemManager.forceWinTest );
		}
	}

	IEnumerator ShowCrystal()
	{
		yield return new WaitForSeconds(1);
		awardIcon.gameObject.SetActive(true);
	}

	// Hien thi quang cao theo lv . > 3 thi moi hien thi
	void OnEnable()
	{
        // The floating ad shows only when the stored level is above 3. It defaults to 1 when
        // missing, so a new player sees no ad.
        if (DecodeData.Get(GAMESTATE.LEVEL, 1) > 3 )
            CrossAdsManager.Instance.ShowFloatAds();
	}
    void OnDisable()
    {
        // This undoes the bgDark activation from Start. The ad is hidden without the level check,
        // whether or not it was shown.
        UIGameplay.instance.bgDark.SetActive(false);
        CrossAdsManager.Instance.HideFloatAds();
    }

    void ShowBonus()
	{
		if(isWin)
		{
			bonusPoint.text = "+" + RoomManager.winPointEnd.ToString("n0");
			// Clan points are contributed only for a positive win amount. Losses change the text
			// only.
			if(RoomManager.winPointEnd > 0){
				DungRequestBehaviour.Instance.ContributeClanPoint(ClanPointSupply.PvP, RoomManager.winPointEnd);
			}
		}
		else
		{
			bonusPoint.text = "-" + RoomManager.losePointEnd.ToString("n0");
		}
	}

	void ShowTotal()
	{
		// The stored PvP point total defaults to 0 when none is saved.
		totalPoint.text = string.Empty + DecodeData.Get(GAMESTATE.PVP_POINT,0);
	}

	IEnumerator ShowUI()
	{
		yield return new WaitForSeconds(1);
		EventBackButton.Instance.endGameSuccess = true;
	}

	public void ShareWin()
	{
		Singleton<Share>.Instance.ShareScreenshotWithText ("http://game-blog.example/share/space-shooter.html");
	}
	/// <summary>
	/// Disables the replay button and hides both replay texts. Each reference is null-checked, so
	/// any of them may be left unassigned.
	/// </summary>
	public void ReplayTimeOut()
	{
		if (replayBtn != null) {
			replayBtn.interactable = false;
		}
		if (replay != null) {
			replay.gameObject.SetActive (false);
		}

		if (replayMsg != null) {
			replayMsg.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Does nothing in Arena mode or without replayMsg. A count of 0 hides the message.
	/// </summary>
	public void ShowRejoindCount(int count){
		if (replayMsg != null && 
			ItemManager.pvpMode != PvPMode.PVPArena ) {
			// Replay msg
			PvPGameConfig t_config = PvPGameFlowHandler.Instance.Config;
			// In the 1v1 variants, any nonzero count shows the same rejoined text without the
			// number.
			if( t_config.pvpType == PVPType.PvP1vs1 ||
				t_config.pvpType == PVPType.PvP1vs1Chat ||
				t_config.pvpType == PVPType.PvP1vs1Clan ||
				t_config.pvpType == PVPType.PvP1vs1Super )
			{
				if( count == 0 ){
					replayMsg.gameObject.SetActive (false);
				}
				else{
					replayMsg.gameObject.SetActive (true);
					replayMsg.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_opt_rejoined");
				}
			}
			else{
				if( count == 0 ){
					replayMsg.gameObject.SetActive (false);
				}
				else if( count == 1){
					replayMsg.gameObject.SetActive (true);
					replayMsg.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_replay_rejoind_1",count);
				}
				else{
					replayMsg.gameObject.SetActive (true);
					replayMsg.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_replay_rejoind",count);
				}
			}
		}	
	}

}
