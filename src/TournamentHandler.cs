/*
 * Tracks a timed tournament for the local player. Init builds the player from PlayerPrefs and
 * requests the config. Its callback parses per-rank rewards and time slots, then runs
 * FireEventCountDown, which picks the current slot, resets local progress when a slot has ended,
 * changed or not started, loads the standings, and starts a countdown to the next start, reward or
 * end boundary. Each countdown's completion raises OnTournamentEvent and reruns
 * FireEventCountDown, so the state advances by itself. SendUserMatchInfo posts results and
 * refreshes rankings and rewards, and Claim moves earned score to the all-time leaderboard.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*Common*/
public delegate void OnTournamentEvent(EventFireState state);
/// <summary>
/// When the config, slots or detail are missing, listeners get Ended and a null UITourInfo.
/// </summary>
public delegate void OnTournamentStateChange(EventState state, UITourInfo tourDetail);



public class TournamentHandler : TSingleton<TournamentHandler>
{
    /*Event Method Define*/
    public OnTournamentEvent OnTournamentEvent;
    public OnTournamentStateChange OnTournamentStateChange;

    /// <summary>
    /// These relay tick data from the end, start and reward countdown clocks to whoever subscribes.
    /// </summary>
    public TimeTickEvent onEndTimeTickEvent;
    public TimeTickEvent onStartTimeTickEvent;
    public TimeTickEvent onRewardTimeTickEvent;

    /*Common*/
    private CountDownClock onEndEventClock;
    /// <summary>
    /// Clocks are created on first need and then reused, so later passes of FireEventCountDown
    /// restart the same instance with a new target time.
    /// </summary>
    private CountDownClock onStartEventClock;
    private CountDownClock onRewardEventClock;
    /// <summary>
    /// The local player's tournament entry. CheckSetLocalPlayerInfo replaces it with the server's
    /// object when the id matches, so later wave updates mutate that instance.
    /// </summary>
    private PlayerInfo mAsynPlayerInfo;
    /// <summary>
    /// Entry for the all-time leaderboard. Its score comes from the PlayerPrefs total and is raised
    /// in Claim.
    /// </summary>
    private TopPlayerInfo mSynTopUserInfo;
    private TournamentConfig mTourConfig;
    private TournamentDetail mTourDetail;
    /// <summary>
    /// The slot chosen by FireEventCountDown. Its start string also serves as the slot's id in
    /// PlayerPrefs and in server requests.
    /// </summary>
    private TournamentTimeInfo mTourTimeInfo;
    /// <summary>
    /// All slots parsed from the config. It stays null when numTour is 0.
    /// </summary>
    private TournamentTimeInfo[] mTournamentTimeInfos;
    /// <summary>
    /// The reward for the local player's rank, filled by UpdateRewardInfo. It becomes an empty
    /// RewardInfo after a reset.
    /// </summary>
    private RewardInfo mLocalPlayerRewardInfo = new RewardInfo();
    /// <summary>
    /// Per-rank rewards in rank order, handed to listeners inside UITourInfo.
    /// </summary>
    private List<RewardInfo> rewardInfos = new List<RewardInfo>();

    /// <summary>
    /// Cached all-time leaderboard that ReadTopAllTournamentUser returns unless a reload is
    /// requested.
    /// </summary>
    private List<TopPlayerInfo> mTopPlayerInfo = new  List<TopPlayerInfo>();
    private FirebaseTournament mFirebaseTour = new FirebaseTournament();
    /// <summary>
    /// Flipped on every OnApplicationPause message.
    /// </summary>
    private bool isPause;

    /*Huffer Var*/
	private string myRank;
	/// <summary>
	/// Parallel arrays indexed by rank position, with 0 as first place, sized by ParseRewardData.
	/// UpdateRewardInfo reads them, so they must be filled before any detail is processed.
	/// </summary>
	private float[] rewardPercentage;
	private float[] rewardScore;
	private int[] rewardQuality;
	private RewardType[] rewardChessType;
    public bool checkUpdate;
    private bool isRewarding;


    /// <summary>
	/// League
    /// </summary>
    private LeagueType myLeague;

    /*Event Public Method*/
    public void Init(string id, string userId, string nickname, LeagueType myLeague, bool createDatabase = false)
    {
        // The league is stored before the id check, so it is kept even when Init returns early.
        this.myLeague = myLeague;
        if (String.IsNullOrEmpty(id))
        {
            Debug.LogError(String.Format("Invalid id. id must not be null or empty!!!", id));
            return;
        }
        // Wave and match time start from PlayerPrefs, so a best result from an earlier session is
        // carried in.
        mAsynPlayerInfo = new PlayerInfo(id, userId, nickname, GetLocalSaveWave(), GetLocalSaveMatchTime());
        mSynTopUserInfo = ParseLeaderUser(mAsynPlayerInfo);
        // Starts the asynchronous config load, and the rest of the state fills in from its
        // callback. Members that read mTourConfig or mTourTimeInfo need that load to have
        // completed.
        LoadCurrentScate();
    }

    public void JoinTournament()
    {
		 // Needs mTourConfig and mTourTimeInfo from a completed load. The config date plus the
		 // slot start identify the tournament, and req is the same amount exposed as
		 // RequireGoldOrCrystal.
		 Singleton<BraroTo.RequestMananger>.Instance.PlayTournament.Play(mTourConfig.date, mTourTimeInfo.start, mTourConfig.req, null);
        Singleton<AnalysticManager>.Instance.LeageTournament(ItemManager.tournamentLeague);
    }

    public void UpdateOnlyTournamentDetail()
    {
        // Refreshes only mTourDetail. Unlike FireEventCountDown, it does not recompute the
        // player's entry or rewards.
        mFirebaseTour.ReadTournamentDetail(mTourConfig.date, mTourTimeInfo.start, delegate (TournamentDetail tourDetail)
        {
            mTourDetail = tourDetail;
        }
        );
    }

    public void SendUserMatchInfo(int wave, string time, Action callback)
    {

        // The local best is saved first, whatever the server replies.
        SaveLocalBestWave(wave, time);
        BraroTo.Data.TournamentUserScore tournamentUserScore = new BraroTo.Data.TournamentUserScore();
		tournamentUserScore.wave = wave;
		tournamentUserScore.id = mAsynPlayerInfo.id;
		tournamentUserScore.maTime = time;
		tournamentUserScore.nickname = mAsynPlayerInfo.nickname;
		Singleton<BraroTo.RequestMananger>.Instance.UpdateTopTournament.UpdateTournament(mTourConfig.date, mTourTimeInfo.start, tournamentUserScore, delegate (BraroTo.Data.TournamentDetail tourDetail)
		{
			// Only rewards and players are copied onto mTourDetail, so mTourDetail must already
			// exist from an earlier detail read.
			mTourDetail.rewards = tourDetail.rewards;
		mTourDetail.players = tourDetail.players;
		if (tourDetail.records != null)
		{
			// This ends as the wave of the last record. With no records it stays int.MaxValue, so
			// the on-top flag is not set for any smaller wave.
			int lastRecordWave = int.MaxValue;
				mTourDetail.playerInfos = new PlayerInfo[tourDetail.records.Count];
				for (int i = 0; i < tourDetail.records.Count; i++)
				{
					BraroTo.Data.TournamentUserScore entry = tourDetail.records[i];
					mTourDetail.playerInfos[i] = new PlayerInfo();
					mTourDetail.playerInfos[i].id = entry.id;
					mTourDetail.playerInfos[i].maTime = entry.maTime;
					mTourDetail.playerInfos[i].nickname = entry.nickname;
					mTourDetail.playerInfos[i].wave = entry.wave;
					lastRecordWave = entry.wave;
				}
			// The local player is re-linked to the server entry before rewards are computed from
			// the fresh list.
			CheckSetLocalPlayerInfo(mTourDetail.playerInfos);
			UpdateRewardInfo(mTourDetail.playerInfos, mTourDetail.rewards);
			// Example: records with waves 30, 22 and 15 leave lastRecordWave at 15, so a submitted
			// wave of 15 or more sets playerOnTop.
			if (wave >= lastRecordWave)
			{
				SavePlayerGetOnTop(true);
			}
		}
		// The callback runs after the response whether or not records came back.
		if (callback != null)
		{
			callback();
		}
		});
    }

    public void ReadTopAllTournamentUser(Action<List<TopPlayerInfo>, string> callback, bool reloadFromServer)
    {
        // A non-empty cache answers at once with the last known rank. An empty cache always
        // triggers a read.
        if (!reloadFromServer && mTopPlayerInfo != null && mTopPlayerInfo.Count > 0)
        {
            if (callback != null)
            {
                callback(mTopPlayerInfo, myRank);
            }
        }
        else
        {
            mFirebaseTour.ReadTopAllTournamentInfo(mAsynPlayerInfo, delegate (List<TopPlayerInfo> topPlayer, string rank)
            {
                myRank = rank;
                // A null list keeps the previous cache, but the rank is still overwritten.
                if (topPlayer != null)
                {
                    mTopPlayerInfo = topPlayer;
                }
                if (callback != null)
                {
                    callback(mTopPlayerInfo, rank);
                }
            }
            );
        }
    }

    public bool IsShowClaimButton()
    {
        // The button shows only when the player placed, has not claimed in this league, and
        // ItemManager.activeTourCP equals ItemManager.tournamentLeague.
        bool isPlayerGetOnTop = IsPlayerGetOnTop();
        // The key joins "claim" with the league's numeric value, so a league value of 2 uses
        // "claim2".
        bool isClaimed = PlayerPrefs.GetInt("claim" + (int)this.myLeague, 0) == 1;
        bool isThisLeague = (int)ItemManager.activeTourCP == ItemManager.tournamentLeague;

        return (isPlayerGetOnTop && !isClaimed && isThisLeague);
    }

    public void Claim()
    {
        PlayerPrefs.SetInt("claim" + (int)this.myLeague, 1);
        bool isPlayerGetOnTop = IsPlayerGetOnTop();
        if (isPlayerGetOnTop)
        {
            // The score from the placed rank is added to the PlayerPrefs total, and the result
            // becomes the leaderboard score sent up. Example: a total of 500 plus a rewardScore of
            // 120 gives 620.
            int newTotalScore = SaveLocalTotalScore(mLocalPlayerRewardInfo.rewardScore);
            mSynTopUserInfo.score = newTotalScore;
            // The callback refreshes the leaderboard cache and the rank.
            mFirebaseTour.AddOrUpdateTopAllTournamentUser(mSynTopUserInfo, delegate (int newestBestScore, List<TopPlayerInfo> topUser, string rank) {
                mTopPlayerInfo = topUser;
                this.myRank = rank;
            });
        }
        // This runs right after the upload starts, without waiting for its callback. It clears the
        // wave, reward and flags for the next tournament.
        ResetAllPlayerState();
    }

    public void UpdateMyInfo(string name)
    {
        if (mAsynPlayerInfo != null)
        {
            // Only the tournament entry changes, and mSynTopUserInfo keeps the nickname from Init.
            mAsynPlayerInfo.nickname = name;
        }
    }

    /// <summary>
    /// Reads the same ttscore key that SaveLocalTotalScore accumulates into.
    /// </summary>
    public int GetLocalTotalScare()
    {
        return PlayerPrefs.GetInt("ttscore", 0);
    }

    public PlayerInfo AsynUserInfo
    {
        get { return mAsynPlayerInfo; }
    }

    public void SaveLocalMinBestScore(int score)
    {
        PlayerPrefs.SetInt("mbscore", score);
    }

    public int GetLocalMinBestScore()
    {
        return PlayerPrefs.GetInt("mbscore", 0);
    }

    public int MyTopPosition
    {
        // Returns the 1-based rank, or -1 when the on-top flag is not set.
        get { return IsPlayerGetOnTop()? mLocalPlayerRewardInfo.topIndex : -1; }
    }

    public int MyClaimReward
    {
        // Like the other MyClaim properties, this is gated by the on-top flag persisted in
        // PlayerPrefs, not by anything computed this session.
        get { return IsPlayerGetOnTop() ? mLocalPlayerRewardInfo.rewardGoldOrCrystal : 0; }
    }

    public int RequireGoldOrCrystal
    {
        get { return mTourConfig.req; }
    }

    public int MyClaimScore
    {
        get { return IsPlayerGetOnTop() ? mLocalPlayerRewardInfo.rewardScore : 0; }
    }

    public int MyClaimRewardChess
    {
        get { return IsPlayerGetOnTop() ? mLocalPlayerRewardInfo.rewardChess : 0; }
    }

    public RewardType MyClaimRewardChessType
    {
        get { return IsPlayerGetOnTop() ? mLocalPlayerRewardInfo.chessType : RewardType.NormalChess; }
    }

    public BonusType RewardBonusType
    {
        get { return ParseEnumBonusType(mTourConfig.bonusType); }
    }


    public void ResetMyWave()
    {
        // Resets both PlayerPrefs and the in-memory entry, so SaveLocalBestWave afterwards
        // compares against wave 0 and time 00:00.
        PlayerPrefs.SetInt("wave", 0);
        PlayerPrefs.SetString("matchTime", "00:00");
        mAsynPlayerInfo.wave = 0;
        mAsynPlayerInfo.maTime = "00:00";
    }

    /*Common Private Method*/
    private int SaveLocalTotalScore(int additionalScore)
    {
        // Example: a stored 300 plus an additionalScore of 50 stores and returns 350.
        int total = PlayerPrefs.GetInt("ttscore", 0);
        total += additionalScore;
        PlayerPrefs.SetInt("ttscore", total);
        return total;
    }

    private void UpdateRewardInfo(PlayerInfo[] playerInfos, int totalRewards)
    {
        // A null list leaves the previous rewards in place. Otherwise the list is rebuilt from
        // scratch.
        if (playerInfos != null)
        {
            rewardInfos.Clear();
            BonusType bonusType = ParseEnumBonusType(mTourConfig.bonusType);
            for (int i = 0; i < playerInfos.Length; i++)
            {
                // Ranks beyond the parsed reward tiers get no entry, so rewardInfos can be shorter
                // than the player list.
                if (i < rewardScore.Length)
                {
                    RewardInfo info = new RewardInfo();
                    info.rewardScore = (int)rewardScore[i];
                    // The ceiling rounds a fractional share up before any gold rounding. Example:
                    // rewardPercentage 2.5 of a totalRewards of 970 is 24.25, which becomes 25.
                    info.rewardGoldOrCrystal = Mathf.CeilToInt((rewardPercentage[i] / 100.0f) * totalRewards);
                    if (BonusType.Gold == bonusType)
                    {
                        /*Gold need mod 100*/
                        info.rewardGoldOrCrystal = GMath.Round(info.rewardGoldOrCrystal);
                    }
                    info.rewardChess = rewardQuality[i];
                    info.chessType = rewardChessType[i];
                    rewardInfos.Add(info);
                    /*User*/
                    if (playerInfos[i].id.Equals(mAsynPlayerInfo.id))
                    {
                        // The player is matched by id, and topIndex stores the position plus one.
                        mLocalPlayerRewardInfo = new RewardInfo();
                        mLocalPlayerRewardInfo.topIndex = i + 1;
                        mLocalPlayerRewardInfo.rewardGoldOrCrystal = (int)((rewardPercentage[i] / 100f) * totalRewards);
                        mLocalPlayerRewardInfo.rewardScore = (int)rewardScore[i];
                        mLocalPlayerRewardInfo.rewardType = ParseEnumBonusType(mTourConfig.bonusType);
                        mLocalPlayerRewardInfo.chessType = rewardChessType[i];
                        mLocalPlayerRewardInfo.rewardChess = rewardQuality[i];
                        if (BonusType.Gold == mLocalPlayerRewardInfo.rewardType)
                        {
                            /*Gold need mod 100*/
                            mLocalPlayerRewardInfo.rewardGoldOrCrystal = GMath.Round(mLocalPlayerRewardInfo.rewardGoldOrCrystal);
                        }
                    }
                }
            }
        }
    }
    private BonusType ParseEnumBonusType(string bonusType)
    {
        // Any string other than the Gold enum name maps to Crystal.
        if (bonusType.Equals(BonusType.Gold.ToString()))
        {
            return BonusType.Gold;
        }
        return BonusType.Crystal;
    }
    /// <summary>
    /// Copies each entry into a new PlayerInfo, so listeners receive a list separate from
    /// mTourDetail's array.
    /// </summary>
    private List<PlayerInfo> ParsePlayers(PlayerInfo[] players)
    {
        List<PlayerInfo> playerInfos = new List<PlayerInfo>();
        for (int i = 0; i < players.Length; i++)
        {
            PlayerInfo playerInfo = new PlayerInfo(players[i].id, players[i].userId, players[i].nickname, players[i].wave, players[i].maTime);
            playerInfos.Add(playerInfo);
        }
        return playerInfos;
    }
    private void ResetAllPlayerState()
    {
        // Clears the per-tournament keys: HighWaveCurrentTournament, this league's claim flag,
        // playerOnTop, and through ResetMyWave the wave and match time. The ttscore total is kept.
        PlayerPrefs.SetInt("HighWaveCurrentTournament", 0);
        PlayerPrefs.SetInt("claim" + (int)this.myLeague, 0);
        mLocalPlayerRewardInfo = new RewardInfo();
        SavePlayerGetOnTop(false);
        rewardInfos.Clear();
        ResetMyWave();
    }

    private void SavePlayerGetOnTop(bool isOnTop)
    {
        // Stored as 1 or 0, and IsPlayerGetOnTop treats anything but 1 as false.
        PlayerPrefs.SetInt("playerOnTop", (isOnTop ? 1 : 0));
    }

    public bool IsPlayerGetOnTop()
    {
        return PlayerPrefs.GetInt("playerOnTop", 0) == 1;
    }

    /*Common Logic*/
    private EventState GetEventState(DateTime now, TournamentConfig tournamentConfig, TournamentTimeInfo tourTime)
    {
        // All three boundaries combine the config date with the slot's time strings.
        DateTime startTime = DateTimeUtils.ConvertToFullDateTime(tournamentConfig.date, tourTime.start);
        DateTime rewardTime = DateTimeUtils.ConvertToFullDateTime(tournamentConfig.date, tourTime.reward);
        DateTime endTime = DateTimeUtils.ConvertToFullDateTime(tournamentConfig.date, tourTime.end);
        if (DateTime.Compare(now, startTime) < 0)
        {
            return EventState.Coming;
        }
        if (DateTime.Compare(now, endTime) > 0)
        {
            return EventState.Ended;
        }
        // At exactly rewardTime this branch wins, because OnRewarding is tested after it.
        if (DateTime.Compare(now, startTime) >= 0 && DateTime.Compare(now, rewardTime) <= 0)
        {
            return EventState.OnGoing;
        }
        if (DateTime.Compare(now, rewardTime) >= 0 && DateTime.Compare(now, endTime) <= 0)
        {
            return EventState.OnRewarding;
        }
        // Reached only when the reward time does not lie between start and end.
        return EventState.Ended;
    }
    void OnApplicationPause()
    {
        // Toggled on each pause notification rather than set from a pause state.
        isPause = !isPause;
    }

    private void FireEventCountDown()
    {
        // Slot priority is OnGoing, then OnRewarding, then Coming, then Ended. FindTourByState
        // returns the first match in list order.
        mTourTimeInfo = FindTourByState(mTournamentTimeInfos, EventState.OnGoing);
        // currentTourId holds the start of the last ongoing slot seen. A different ongoing slot
        // means a new tournament, so old progress is wiped before the new id is stored.
        string currentTourId = PlayerPrefs.GetString("currentTourId", string.Empty);
        if (!string.IsNullOrEmpty(currentTourId))
        {
            if (mTourTimeInfo != null && !mTourTimeInfo.start.Equals(currentTourId))
            {
                //End old tournament => reset all data
                ResetAllPlayerState();
            }
        }
        if (mTourTimeInfo != null)
        {
            PlayerPrefs.SetString("currentTourId", mTourTimeInfo.start);
        }
        if (mTourTimeInfo == null)
        {
            mTourTimeInfo = FindTourByState(mTournamentTimeInfos, EventState.OnRewarding);
        }
        if (mTourTimeInfo == null)
        {
            mTourTimeInfo = FindTourByState(mTournamentTimeInfos, EventState.Coming);
        }
        if (mTourTimeInfo == null)
        {
            mTourTimeInfo = FindTourByState(mTournamentTimeInfos, EventState.Ended);
        }
        if (mTourTimeInfo != null)
        {
            DateTime now = AsynDateTime.Now;
            EventState eventState = GetEventState(now, mTourConfig, mTourTimeInfo);
            switch (eventState)
            {
                // Ended and Coming both clear local progress. Ended then falls to the else branch
                // below, which resets again and reports Ended to listeners.
                case EventState.Ended:
                    //Remove all record
                    ResetAllPlayerState();
                    break;
                case EventState.Coming:
                    //Remove all record
                    ResetAllPlayerState();
                    break;
            }

            if (eventState == EventState.OnGoing || eventState == EventState.OnRewarding || eventState == EventState.Coming)
            {
                if (eventState == EventState.Coming)
                {
                    // For an upcoming slot no detail is read. The clock counts down to the start,
                    // and OnStartEventFire then reruns this method.
                    if (onStartEventClock == null)
                    {
                        onStartEventClock = CountDownClock.CreateClockInstance(true);

                    }
                    DateTime startTime = DateTimeUtils.ConvertToFullDateTime(mTourConfig.date, mTourTimeInfo.start);
                    onStartEventClock.StartCountDown(startTime, onStartTimeTickEventFire, OnStartEventFire);
                    FireTournamentStateLoadedEvent();
                }
                else
                {
                    // Ongoing and rewarding slots load the detail first. The next countdown starts
                    // only in the callback, so listeners are notified after the data arrives.
                    mFirebaseTour.ReadTournamentDetail(mTourConfig.date, mTourTimeInfo.start, delegate (TournamentDetail tourDetail)
                    {
                        mTourDetail = tourDetail;
                        CPRange cpRange = (CPRange)ItemManager.tournamentLeague;

                        // Rankings and rewards are recomputed only when this handler's league
                        // matches ItemManager.tournamentLeague. Otherwise the detail is stored but
                        // the local entry stays as it was.
                        if (mTourDetail != null 
							  && (int)myLeague == (int)cpRange)
                        {
                            CheckSetLocalPlayerInfo(mTourDetail.playerInfos);
                            UpdateRewardInfo(mTourDetail.playerInfos, mTourDetail.rewards);
                        }
                        // eventState was captured before the read, so the clock targets the
                        // boundary that follows it: reward time when ongoing, end time when
                        // rewarding.
                        if (eventState == EventState.OnGoing)
                        {
                            if (onRewardEventClock == null)
                            {
                                onRewardEventClock = CountDownClock.CreateClockInstance(true);

                            }
                            DateTime rewardTime = DateTimeUtils.ConvertToFullDateTime(mTourConfig.date, mTourTimeInfo.reward);
                            onRewardEventClock.StartCountDown(rewardTime, onRewardTimeTickEventFire, OnRewardEventFire);
                            FireTournamentStateLoadedEvent();
                        }
                        else if (eventState == EventState.OnRewarding)
                        {
                            if (onEndEventClock == null)
                            {
                                onEndEventClock = CountDownClock.CreateClockInstance(true);
                            }
                            DateTime endTime = DateTimeUtils.ConvertToFullDateTime(mTourConfig.date, mTourTimeInfo.end);
                            onEndEventClock.StartCountDown(endTime, onEndTimeTickEventFire, OnEndEventFire);
                            FireTournamentStateLoadedEvent();
                        }
                    });
                }

            }
            else
            {
                ResetAllPlayerState();
                if (OnTournamentStateChange != null)
                {
                    OnTournamentStateChange(EventState.Ended, null);
                }
            }
        }
        else
        {
            // Having no slot at all also clears progress and reports Ended.
            ResetAllPlayerState();
            if (OnTournamentStateChange != null)
            {
                OnTournamentStateChange(EventState.Ended, null);
            }
        }
    }

    private TournamentTimeInfo FindTourByState(TournamentTimeInfo[] tournamentTimeList, EventState state)
    {
        // A null list, as when the config has no tours, yields null.
        if (tournamentTimeList == null)
        {
            return null;
        }
        DateTime now = AsynDateTime.Now;
        for (int i = 0; i < tournamentTimeList.Length; i++)
        {
            EventState eventState = GetEventState(now, mTourConfig, tournamentTimeList[i]);
            if (eventState == state)
            {
                return tournamentTimeList[i];
            }
        }
        return null;
    }

    #region Parse Reward
    /// <summary>
    /// Builds the per-rank arrays, where index i matches rank i+1. A tier without a given reward
    /// type keeps 0 at that index.
    /// </summary>
    private void ParseRewardData(List<BraroTo.Data.TournamentReward> rankRewards)
    {
        /*Parse*/
        rewardQuality = new int[rankRewards.Count];
        rewardChessType = new RewardType[rankRewards.Count];
        rewardScore = new float[rankRewards.Count];
        rewardPercentage = new float[rankRewards.Count];
        for (int i = 0; i < rankRewards.Count; i++)
        {
            for (int j = 0; j < rankRewards[i].rewards.Count; j++)
            {
                BraroTo.Data.Reward reward = rankRewards[i].rewards[j];
                switch (reward.rewardType)
                {
                    case BraroTo.Data.RewardType.PERCENT_GOLD:
                        rewardPercentage[i] = reward.amount;
                        break;
                    case BraroTo.Data.RewardType.NORMAL_CHEST:
                    case BraroTo.Data.RewardType.EPIC_CHEST:
                    case BraroTo.Data.RewardType.CRYSTAL:
                        // Chest and crystal rewards share one slot per rank, so if a rank lists
                        // several, the last one read wins. The type is converted by numeric value
                        // into the local RewardType.
                        rewardQuality[i] = (int)reward.amount;
                        rewardChessType[i] = (RewardType)reward.rewardType;
                        break;
                    case BraroTo.Data.RewardType.SCORE:
                        rewardScore[i] = reward.amount;
                        break;
                }
            }
        }		
    }
    #endregion

    #region Load Info

    private void LoadCurrentScate()
    {
        // Runs as the config read callback. Reward arrays are parsed before FireEventCountDown
        // because its detail callback calls UpdateRewardInfo.
        mFirebaseTour.ReadTournamentConfig(delegate (TournamentConfig tournamentConfig, List<BraroTo.Data.TournamentReward> rankRewards)
        {
            mTourConfig = tournamentConfig;
            if (mTourConfig != null)
            {
                /*Prepare RankPercentage*/
                ParseRewardData(rankRewards);
                if (mTourConfig.numTour > 0)
                {
                    mTournamentTimeInfos = TournamentTimeInfo.ParseList(mTourConfig);
                }

                if (mTourConfig.numTour > 0)
                {
                    FireEventCountDown();
                }
                else
                {
                    if (OnTournamentStateChange != null)
                    {
                        OnTournamentStateChange(EventState.Ended, null);
                    }
                }
            }
            else
            {
                // A null config reports Ended with no detail.
                if (OnTournamentStateChange != null)
                {
                    OnTournamentStateChange(EventState.Ended, null);
                }
            }
        }
        );
    }
    #endregion

    /*Timer Method*/
    void onRewardTimeTickEventFire(string data)
    {
        // Each timer relay forwards tick data only when a listener is attached.
        if (onRewardTimeTickEvent != null)
        {
             onRewardTimeTickEvent(data);
        }
    }

    void onStartTimeTickEventFire(string data)
    {
        if (onStartTimeTickEvent != null)
        {
             onStartTimeTickEvent(data);
        }
    }

    void onEndTimeTickEventFire(string data)
    {
        if (onEndTimeTickEvent != null)
        {
             onEndTimeTickEvent(data);
        }
    }

    void OnStartEventFire()
    {
        // Each boundary callback notifies listeners first, then reruns FireEventCountDown, which
        // selects the next slot and starts the next clock.
        if (OnTournamentEvent != null)
        {
            OnTournamentEvent(EventFireState.StartTournament);
        }
        FireEventCountDown();
    }

    void OnEndEventFire()
    {
        if (OnTournamentEvent != null)
        {
            OnTournamentEvent(EventFireState.EndTournament);
        }
        FireEventCountDown();
    }
    void OnRewardEventFire()
    {
        if (OnTournamentEvent != null)
        {
            OnTournamentEvent(EventFireState.StartReward);
        }
        FireEventCountDown();
    }

    private void CheckSetLocalPlayerInfo(PlayerInfo[] playerInfos)
    {
        // Expects a non-null array. If several entries match, the last one wins, and
        // mAsynPlayerInfo is replaced by that object itself.
        foreach (PlayerInfo playerInfo in playerInfos)
        {
            if (playerInfo.id.Equals(mAsynPlayerInfo.id))
            {
                mAsynPlayerInfo = playerInfo;
            }
        }
    }

    private void FireTournamentStateLoadedEvent()
    {
		if (OnTournamentStateChange != null) 
		{
            // Config, detail and slot must all be loaded. Otherwise listeners receive Ended with
            // null, which can happen for a Coming slot before any detail read.
            if (mTourConfig != null && mTourDetail != null && mTourTimeInfo != null)
            {
                DateTime now = AsynDateTime.Now;
                // The state is computed again at notification time, so it reflects the clock when
                // the data arrived.
                EventState eventState = GetEventState(now, mTourConfig, mTourTimeInfo);
                List<PlayerInfo> playerInfos = null;
                if (mTourDetail.playerInfos != null)
                {
                    playerInfos = ParsePlayers(mTourDetail.playerInfos);
                }

                OnTournamentStateChange(eventState, new UITourInfo(mTourDetail.players, mTourDetail.rewards, mTourConfig.req,
                                                                     ParseEnumBonusType(mTourConfig.bonusType), mTourConfig.level,
                                                                     playerInfos, rewardInfos));
            }
            else
            {
                OnTournamentStateChange(EventState.Ended, null);
            }
		}
    }

    private void SaveLocalBestWave(int newWave, string matchTime)
    {
        // A higher wave always replaces the stored one, and an equal wave keeps the longer time. A
        // lower wave changes nothing beyond rewriting the stored time.
        int curWave = PlayerPrefs.GetInt("wave", 0);
        if (newWave > curWave)
        {
            mAsynPlayerInfo.wave = newWave;
            mAsynPlayerInfo.maTime = matchTime;
            PlayerPrefs.SetInt("wave", newWave);
        }
        else if (newWave == curWave)
        {
            string[] oldMaches = mAsynPlayerInfo.maTime.Split(new char[] { ':' });
            string[] newMaches = matchTime.Split(new char[] { ':' });
            // Each time is read as first part times 60 plus second part. On the same wave, 02:05
            // (125) replaces 01:30 (90).
            if (int.Parse(oldMaches[0]) * 60 + int.Parse(oldMaches[1])
                < int.Parse(newMaches[0]) * 60 + int.Parse(newMaches[1]))
            {
                mAsynPlayerInfo.maTime = matchTime;
            }
        }
        // Written on every call, so after a lower wave it re-saves the in-memory time.
        PlayerPrefs.SetString("matchTime", mAsynPlayerInfo.maTime);
    }

    private int GetLocalSaveWave()
    {
        return PlayerPrefs.GetInt("wave", 0);
    }

    private string GetLocalSaveMatchTime()
    {
        return PlayerPrefs.GetString("matchTime", "00:00");
    }

    private TopPlayerInfo ParseLeaderUser(PlayerInfo userInfo)
    {
        TopPlayerInfo topPlayerInfo = new TopPlayerInfo(userInfo.id, userInfo.nickname,
                                                            userInfo.userId, userInfo.countryCode);
        // The leaderboard score starts from the stored ttscore total, not from any tournament
        // wave.
        topPlayerInfo.score = GetLocalTotalScare();
        return topPlayerInfo;
    }
}
