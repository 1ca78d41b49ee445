/*
 * Keeps PvP leaderboards in Firebase Realtime Database under one root node, with one child table
 * per badge tier plus a global table, and caches each table's sorted users and a minimum score in
 * memory. ReadPvPLeaderboard either serves the cache or fetches the table, sorts it by pvpPoint
 * from highest to lowest, caches it, and then submits the caller's own entry through
 * AddOrUpdatePvPLeaderBoard. That method skips the submission when the score is below the cached
 * minimum. Otherwise it runs a transaction that trims an oversized table, replaces the user's
 * existing entry, or evicts the lowest entry when the table is full. Results reach callers through
 * ContinueWith continuations.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.Database;
using System;
using Firebase.Messaging;
using Firebase.Analytics;

/// <summary>
/// The int is the lowest listed pvpPoint when ReadPvPLeaderboard calls this.
/// AddOrUpdatePvPLeaderBoard passes the lowest score its eviction scan found, or 0. Either caller
/// passes 0 on failure.
/// </summary>
public delegate void OnReceivedLeaderBoardUserEvent(PvPRankUser[] userPvPRankList, int minTopPvpPoint);

/// <summary>
/// Receives the parsed entry, or null when the node is missing, is not a map, or the read fails.
/// </summary>
public delegate void OnReceivedUserInfoEvent(PvPRankUser pvpRankUser);

public class FiBPvPLeaderBoard : TSingleton<FiBPvPLeaderBoard>
{
	/// <summary>
	/// This one cap applies to every table, global and per badge, in both trimming and eviction.
	/// </summary>
	public const int MAX_GLOBAL_PVP_TOP_USER = 50;
	public const int MAX_TOUR_TOP_BADGE_USER = 50;
	public const int SEND_DURATION_IN_DAY = 1;

	/// <summary>
	/// Root node; every table reference in this class is a child of it.
	/// </summary>
	public const string NODE_PVP_LEADERBOARD = "PvPLeaderboard_V8";

	public const string NODE_PVP_GLOBAL_LEADERBOARD = "PvPGlobalLeaderboard";
	public const string NODE_PVP_GLOBAL_LEADERBOARD_SORTED = "PvPGlobalLeaderboard";

	/// <summary>
	/// These keys name the fields of each entry's dictionary, and both ToDictionaryPvPRankUser and
	/// ParseRankUser use them, so the write and read sides stay in step.
	/// </summary>
	private const string KEY_PVP_POINT = "pvpPoint";
	private const string KEY_ID = "id";
	private const string KEY_USERID = "userId";
	private const string KEY_NICKNAME = "nickname";
	private const string KEY_BADGE = "badge";
	private const string KEY_STARS = "stars";
	private const string KEY_RANK = "rank";

	public const string NODE_PVP_GOLD_LEADERBOARD = "PvPGoldLeaderboard";
	public const string NODE_PVP_SILVER_LEADERBOARD = "PvPSilverLeaderboard";
	public const string NODE_PVP_COPPER_LEADERBOARD = "PvPCopperLeaderboard";
	public const string NODE_PVP_PLATIUM_LEADERBOARD = "PvPPlatiumLeaderboard";
	public const string NODE_PVP_DIAMOND_LEADERBOARD = "PvPDiamondLeaderboard";

	/// <summary>
	/// One cached, sorted copy per table, filled by ReadPvPLeaderboard.
	/// </summary>
	private PvPRankUser[] mPvPGlobalRankUsers;
	private PvPRankUser[] mPvPGoldRankUsers;
	private PvPRankUser[] mPvPSilverRankUsers;
	private PvPRankUser[] mPvPCopperRankUsers;
	private PvPRankUser[] mPvPPlatiumRankUsers;
	private PvPRankUser[] mPvPDiamondRankUsers;

	/// <summary>
	/// Per-table score thresholds for AddOrUpdatePvPLeaderBoard. The starting value of 0 lets any
	/// non-negative score through.
	/// </summary>
	private int minGlobalTopPvpPoint = 0;
	private int minGoldTopPvpPoint = 0;
	private int minSilverTopPvpPoint = 0;
	private int minCopperTopPvpPoint = 0;
	private int minPlatiumTopPvpPoint = 0;
	private int minDiamondTopPvpPoint = 0;

	private float minDayUntilNextPrompInMilisecond = 0;

	void Awake()
	{
		name = "[FiBPvPLeaderBoard]";

		// Empty arrays rather than null make ReadPvPLeaderboard's length check fall through to the
		// server until the first fetch.
		mPvPGlobalRankUsers = new PvPRankUser[0];
		mPvPGoldRankUsers = new PvPRankUser[0];
		mPvPSilverRankUsers = new PvPRankUser[0];
		mPvPCopperRankUsers = new PvPRankUser[0];
		mPvPPlatiumRankUsers = new PvPRankUser[0];
		mPvPDiamondRankUsers = new PvPRankUser[0];
	}

	public void Init()
	{

	}

	/// <summary>
	/// Sorts a copy of the points in ascending order, then walks them from highest to lowest and
	/// takes the first remaining user with each point, so ties keep their input order. Example:
	/// points A=5, B=9, C=5 give arr [5,5,9], and the result is B, A, C. Empty input yields an
	/// empty array.
	/// </summary>
	private PvPRankUser[] SortTopUser(PvPRankUser[] players)
	{
		List<PvPRankUser> temp = Util.ArrayToList<PvPRankUser>(players);
		int[] arr = new int[temp.Count];
		for (int i = 0; i < temp.Count; i++)
		{
			arr[i] = temp[i].pvpPoint;
		}

		Array.Sort(arr);

		List<PvPRankUser> list = new List<PvPRankUser>();

		for (int i = 0; i < arr.Length; i++)
		{
			for (int j = 0; j < temp.Count; j++)
			{
				if (arr[arr.Length - i - 1] == temp[j].pvpPoint)
				{
					list.Add(temp[j]);
					temp.RemoveAt(j);
					break;
				}
			}
		}

		return Util.ListToArrays<PvPRankUser>(list);
	}

	/// <summary>
	/// Rebuilds the dictionary with only the 50 highest entries, keying each kept entry by its
	/// stored id field.
	/// </summary>
	private void SortAndCutTopUser(ref Dictionary<string, object> userList)
	{
		PvPRankUser[] users = SortTopUser(ParsePvPRankUserList(userList));
		userList.Clear();

		for (int i = 0; i < users.Length; i++)
		{
			if (i < MAX_GLOBAL_PVP_TOP_USER)
			{
				userList.Add(users[i].id, ToDictionaryPvPRankUser(users[i]));
			}
		}
	}

	/// <summary>
	/// The badge is written as its enum name. On read, ToPvPBadgeEnum(string) maps Silver, Gold,
	/// Platinum and Diamond back, and any other name, Bronze's included, becomes Bronze.
	/// </summary>
	private Dictionary<string, object> ToDictionaryPvPRankUser(PvPRankUser user)
	{
		Dictionary<string, object> tempInfoDict = new Dictionary<string, object>();

		tempInfoDict[KEY_ID] = user.id;
		tempInfoDict[KEY_NICKNAME] = user.nickname;
		tempInfoDict[KEY_USERID] = user.userId;
		tempInfoDict[KEY_BADGE] = user.badge.ToString();
		tempInfoDict[KEY_STARS] = user.stars;
		tempInfoDict[KEY_PVP_POINT] = user.pvpPoint;
		tempInfoDict[KEY_RANK] = user.rank;

		return tempInfoDict;
	}

	/// <summary>
	/// Builds one user per child in dictionary enumeration order. Child keys are ignored, and each
	/// id comes from the stored id field.
	/// </summary>
	private PvPRankUser[] ParsePvPRankUserList(Dictionary<string, object> userList)
	{
		PvPRankUser[] pvpUserList = new PvPRankUser[userList.Count];
		int index = 0;

		foreach (KeyValuePair<string, object> entry in userList)
		{
			pvpUserList[index] = new PvPRankUser();

			Dictionary<string, object> userDict = entry.Value as Dictionary<string, object>;
			pvpUserList[index] = ParseRankUser(userDict);

			index ++;
		}

		return pvpUserList;
	}

	private PvPRankUser ParseRankUser(Dictionary<string, object> userDict)
	{
		PvPRankUser user = new PvPRankUser();
		user.id = Util.TryGetDictString(userDict, KEY_ID);
		user.nickname = Util.TryGetDictString(userDict, KEY_NICKNAME);
		user.userId = Util.TryGetDictString(userDict, KEY_USERID);
		user.pvpPoint = Util.TryGetDictInt(userDict, KEY_PVP_POINT);
		user.stars = Util.TryGetDictInt(userDict, KEY_STARS);
		user.rank = Util.TryGetDictInt(userDict, KEY_RANK);

		user.badge = PvPBadgeInfo.ToPvPBadgeEnum(Util.TryGetDictString(userDict, KEY_BADGE));

		return user;
	}

	/// <summary>
	/// The global flag wins over the badge.
	/// </summary>
	private PvPRankUser[] GetLeaderboardRankUser(bool globalTable, PvPBadge badge)
	{
		if (globalTable)
		{
			return mPvPGlobalRankUsers;
		}
		else
		{
			switch (badge)
			{
				case PvPBadge.Gold: return mPvPGoldRankUsers;
				case PvPBadge.Bronze: return mPvPCopperRankUsers;
				case PvPBadge.Diamond: return mPvPDiamondRankUsers;
				case PvPBadge.Platinum: return mPvPPlatiumRankUsers;
				case PvPBadge.Silver: return mPvPSilverRankUsers;
			}
		}

		// A badge outside the five cases, such as None, reads the Bronze cache.
		return mPvPCopperRankUsers;
	}

	/// <summary>
	/// A badge outside the five cases stores nothing, while GetLeaderboardRankUser reads the Bronze
	/// cache for it.
	/// </summary>
	private void SaveLocalLeaderboardUsers(bool globalTable, PvPBadge badge, PvPRankUser[] userLists)
	{
		if (globalTable)
		{
			mPvPGlobalRankUsers = userLists;
		}
		else
		{
			switch (badge)
			{
				case PvPBadge.Gold: mPvPGoldRankUsers = userLists; break;
				case PvPBadge.Bronze: mPvPCopperRankUsers = userLists;break;
				case PvPBadge.Diamond: mPvPDiamondRankUsers = userLists;break;
				case PvPBadge.Platinum: mPvPPlatiumRankUsers = userLists;break;
				case PvPBadge.Silver: mPvPSilverRankUsers = userLists;break;
			}
		}
	}

	public void ReadPvPLeaderboard(PvPRankUser pvpRankUser, bool globalTable, bool reloadFromServer = true, OnReceivedLeaderBoardUserEvent callback = null)
	{
		PvPRankUser[] listLeaderUsers = GetLeaderboardRankUser(globalTable, pvpRankUser.badge);

		// The cache is used only when the caller allows it and it holds entries. Its last element
		// is the lowest score because the cached arrays come from SortTopUser.
		if (!reloadFromServer && listLeaderUsers != null && listLeaderUsers.Length > 0)
		{
			if (callback != null)
			{
				callback(listLeaderUsers, listLeaderUsers[listLeaderUsers.Length - 1].pvpPoint);
			}
			return;
		}

		DatabaseReference preferences = GetPreference(pvpRankUser.badge, globalTable);

		// GetOrRandomUserId ignores the incoming value, so the caller's id is always replaced with
		// this device's stored id before it is submitted.
		GetOrRandomUserId(ref pvpRankUser.id);

		preferences.GetValueAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
			}
			else if (task.IsCompleted)
			{
				// Null when the node is empty or its value is not a map.
				Dictionary<string, object> userList = task.Result.Value as Dictionary<string, object>;

				if (userList != null)
				{
					// Parsing, caching and submitting happen here only when a callback is given.
					// Without one, this branch does nothing.
					if (callback != null)
					{
						PvPRankUser[] leaderboardUsers = ParsePvPRankUserList(userList);
						listLeaderUsers = SortTopUser(leaderboardUsers);
						callback(listLeaderUsers, listLeaderUsers[listLeaderUsers.Length - 1].pvpPoint);
						SaveLocalLeaderboardUsers(globalTable, pvpRankUser.badge, listLeaderUsers);
						SaveLocalLeaderboardMinScore(globalTable, pvpRankUser.badge, listLeaderUsers[listLeaderUsers.Length - 1].pvpPoint);
						// The minimum score is cached before the submission, so
						// AddOrUpdatePvPLeaderBoard's threshold check uses the freshly read lowest
						// score.
						AddOrUpdatePvPLeaderBoard(pvpRankUser, globalTable);
						return;
					}
				}
				else
				{
					// An empty table is created by submitting the caller's entry as its first
					// user.
					AddOrUpdatePvPLeaderBoard(pvpRankUser, globalTable);
				}
			}
			else if (task.Exception != null)
			{
			}

			// This is reached on failure, on an empty node, or without a callback. The callback
			// then gets the previously cached array and 0.
			if (callback != null)
			{
				callback(listLeaderUsers, 0);
			}
		});
	}

	/// <summary>
	/// Returns null when not global and the badge matches none of the five cases.
	/// </summary>
	private DatabaseReference GetPreference(PvPBadge badge, bool globalTable)
	{
		DatabaseReference preferences = null;

		if (globalTable)
		{
			preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_GLOBAL_LEADERBOARD);
		}
		else
		{
			switch (badge)
			{
				case PvPBadge.Bronze: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_COPPER_LEADERBOARD);break;
				case PvPBadge.Diamond: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_DIAMOND_LEADERBOARD); break;
				case PvPBadge.Gold: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_GOLD_LEADERBOARD); break;
				case PvPBadge.Platinum: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_PLATIUM_LEADERBOARD);break;
				case PvPBadge.Silver: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_SILVER_LEADERBOARD);break;
			}
		}

		return preferences;
	}

	/// <summary>
	/// Builds the same references as GetPreference for every input.
	/// </summary>
	private DatabaseReference GetSortedPreference(PvPBadge badge, bool globalTable)
	{
		DatabaseReference preferences = null;

		if (globalTable)
		{
			preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_GLOBAL_LEADERBOARD);
		}
		else
		{
			switch (badge)
			{
				case PvPBadge.Bronze: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_COPPER_LEADERBOARD);break;
				case PvPBadge.Diamond: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_DIAMOND_LEADERBOARD); break;
				case PvPBadge.Gold: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_GOLD_LEADERBOARD); break;
				case PvPBadge.Platinum: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_PLATIUM_LEADERBOARD);break;
				case PvPBadge.Silver: preferences = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_SILVER_LEADERBOARD);break;
			}
		}

		return preferences;
	}

	/// <summary>
	/// For a badge outside the five cases, the ref value is left as the caller set it.
	/// </summary>
	private void GetMinTopPvPPoint(bool globalTable, PvPBadge badge, ref int currentMinTopPvpPoint)
	{
		if (globalTable)
		{
			currentMinTopPvpPoint = minGlobalTopPvpPoint;
		}
		else
		{
			switch (badge)
			{
				case PvPBadge.Bronze:currentMinTopPvpPoint = minCopperTopPvpPoint;break;
				case PvPBadge.Diamond: currentMinTopPvpPoint = minDiamondTopPvpPoint; break;
				case PvPBadge.Gold: currentMinTopPvpPoint = minGoldTopPvpPoint; break;
				case PvPBadge.Platinum: currentMinTopPvpPoint = minPlatiumTopPvpPoint;break;
				case PvPBadge.Silver: currentMinTopPvpPoint = minSilverTopPvpPoint;break;
			}
		}
	}

	/// <summary>
	/// Returns the id kept in PlayerPrefs under "currentID". A random 10-character id is created
	/// and saved when that id is empty or equals one fixed literal.
	/// </summary>
	public static void GetOrRandomUserId(ref string id)
	{
		id = PlayerPrefs.GetString("currentID", string.Empty);
		if (string.IsNullOrEmpty(id) || id.Equals("làlndfoasheose"))
		{
			id = StringUtils.RandomString(10);
			PlayerPrefs.SetString("currentID", id);
		}
	}

	/// <summary>
	/// Always returns true, so the check in AddOrUpdatePvPLeaderBoard never returns early.
	/// </summary>
	private bool MinDayUtilNextPrompPassed(PvPBadge badge, bool global)
	{
		return true;
	}

	/// <summary>
	/// Example: not global with Gold gives "lastSendGold".
	/// </summary>
	private string LeaderBoardPrefKey(PvPBadge badge, bool global)
	{
		return global ? "lastSendGlobal" : "lastSend" + badge.ToString();
	}

	/// <summary>
	/// Reads the child keyed by the entry's id as given. Unlike ReadPvPLeaderboard, it does not
	/// replace that id first.
	/// </summary>
	public void ReadOwnerInfo(PvPRankUser mPvPBadgeRankUser, bool globalTable, OnReceivedUserInfoEvent callback = null)
	{
		DatabaseReference preference = GetPreference(mPvPBadgeRankUser.badge, globalTable);

		preference.Child(mPvPBadgeRankUser.id).GetValueAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
			}
			else if (task.IsCompleted)
			{
				Dictionary<string, object> userList = task.Result.Value as Dictionary<string, object>;

				if (userList != null)
				{
					PvPRankUser user = ParseRankUser(userList);
					// Without a callback, the parsed user is discarded.
					if (callback != null)
					{
						callback(user);
						return;
					}
				}
			}
			else if (task.Exception != null)
			{
			}

			if (callback != null)
			{
				callback(null);
			}
		});
	}

	public void AddOrUpdatePvPLeaderBoard(PvPRankUser mPvPBadgeRankUser, bool globalTable, OnReceivedLeaderBoardUserEvent callback = null)
	{
		if (!MinDayUtilNextPrompPassed(mPvPBadgeRankUser.badge, globalTable))
		{
			return;
		}

		int minTopPvpPoint = 0;
		// Both lambdas capture this value, and only the eviction scan lowers it. Firebase may run
		// the transaction handler more than once, so it holds the lowest value any run saw.
		int tempMinBestPvPPoint = int.MaxValue;

		// The stored device id is filled in only when the id is empty, unlike in
		// ReadPvPLeaderboard.
		if (string.IsNullOrEmpty(mPvPBadgeRankUser.id))
			GetOrRandomUserId(ref mPvPBadgeRankUser.id);

		DatabaseReference preference = GetPreference(mPvPBadgeRankUser.badge, globalTable);

		GetMinTopPvPPoint(globalTable, mPvPBadgeRankUser.badge, ref minTopPvpPoint);

		// Example: a cached minimum of 120 with a score of 100 returns here, and the callback is
		// not invoked.
		if (mPvPBadgeRankUser.pvpPoint < minTopPvpPoint)
		{
			return;
		}

		preference.RunTransaction(mutableData =>
		{
			// Null when the node is empty. Firebase may also first run the handler with no local
			// value.
			Dictionary<string, object> leaderBoard = mutableData.Value as Dictionary<string, object>;

			if (leaderBoard == null)
			{
				leaderBoard = new Dictionary<string, object>();

				leaderBoard.Add(mPvPBadgeRankUser.id, ToDictionaryPvPRankUser(mPvPBadgeRankUser));
			}
			else
			{
				// Trimming starts only above 60 entries. Tables of 50 to 60 entries go through the
				// eviction path below.
				if (leaderBoard.Count > (MAX_GLOBAL_PVP_TOP_USER + 10))
				{
					SortAndCutTopUser(ref leaderBoard);
				}

				bool isUpdated = false;

				// An existing entry is matched by its stored id field. The method returns right
				// after the write, so enumeration does not continue over the changed dictionary.
				foreach (KeyValuePair<string, object> pair in leaderBoard)
				{
					Dictionary<string, object> tempInfoDict = pair.Value as Dictionary<string, object>;

					if (Util.TryGetDictString(tempInfoDict, KEY_ID).Equals(mPvPBadgeRankUser.id))
					{
						isUpdated = true;

						tempInfoDict = ToDictionaryPvPRankUser(mPvPBadgeRankUser);

						leaderBoard[mPvPBadgeRankUser.id] = tempInfoDict;

						mutableData.Value = leaderBoard;

						return TransactionResult.Success(mutableData);
					}
				}

				// ChildrenCount comes from mutableData, which still holds the untrimmed children
				// at this point.
				if (mutableData.ChildrenCount >= FiBPvPLeaderBoard.MAX_GLOBAL_PVP_TOP_USER)
				{
					if (!isUpdated)
					{
						string removeToken = string.Empty;

						// Finds the lowest-scoring entry. Among equal scores, the first one
						// enumerated is chosen.
						foreach (KeyValuePair<string, object> pair in leaderBoard)
						{
							Dictionary<string, object> tempInfoDict = pair.Value as Dictionary<string, object>;

							int pvpPoint = Util.TryGetDictInt(tempInfoDict, KEY_PVP_POINT);
							if (pvpPoint < tempMinBestPvPPoint)
							{
								tempMinBestPvPPoint = pvpPoint;
								removeToken = Util.TryGetDictString(tempInfoDict, KEY_ID);
							}
						}

						// Only a strictly higher minimum aborts. Example: with a lowest score of
						// 40, a user with 40 evicts that entry, while a user with 39 aborts.
						if (tempMinBestPvPPoint > mPvPBadgeRankUser.pvpPoint)
						{
							return TransactionResult.Abort();
						}

						leaderBoard.Remove(removeToken);
						leaderBoard.Add(mPvPBadgeRankUser.id, ToDictionaryPvPRankUser(mPvPBadgeRankUser));
					}
				}
				else
				{
					// Below the cap, the user is simply added.
					leaderBoard.Add(mPvPBadgeRankUser.id, ToDictionaryPvPRankUser(mPvPBadgeRankUser));
				}
			}

			mutableData.Value = leaderBoard;

			return TransactionResult.Success(mutableData);
		}).ContinueWith(task =>
		{
			if (!task.IsFaulted && task.Exception == null && task.IsCompleted)
			{
				// The result snapshot holds the table as committed.
				Dictionary<string, object> leaderBoard = task.Result.Value as Dictionary<string, object>;

				PvPRankUser[] leaderboardUsers = SortTopUser(ParsePvPRankUserList(leaderBoard));

				// int.MaxValue means no eviction scan ran, so it is reported and cached as 0.
				if (tempMinBestPvPPoint == int.MaxValue)
				{
					tempMinBestPvPPoint = 0;
				}

				SaveLocalLeaderboardMinScore(globalTable, mPvPBadgeRankUser.badge, tempMinBestPvPPoint);

				if (callback != null)
				{
					callback(leaderboardUsers, tempMinBestPvPPoint);
				}
			}
			else
			{
				if (callback != null)
				{
					// A failed transaction reports an empty array and 0.
					callback(new PvPRankUser[0], 0);
				}
			}
		});
	}

	/// <summary>
	/// A badge outside the five cases leaves every threshold unchanged.
	/// </summary>
	private void SaveLocalLeaderboardMinScore(bool globalTable, PvPBadge badge, int minLeaderboardPvPPoint)
	{
		if (globalTable)
		{
			minGlobalTopPvpPoint = minLeaderboardPvPPoint;
		}
		else
		{
			switch (badge)
			{
				case PvPBadge.Bronze:minCopperTopPvpPoint = minLeaderboardPvPPoint;break;
				case PvPBadge.Diamond: minDiamondTopPvpPoint = minLeaderboardPvPPoint; break;
				case PvPBadge.Gold: minGoldTopPvpPoint = minLeaderboardPvPPoint; break;
				case PvPBadge.Platinum: minPlatiumTopPvpPoint = minLeaderboardPvPPoint;break;
				case PvPBadge.Silver: minSilverTopPvpPoint = minLeaderboardPvPPoint;break;
			}
		}
	}
}
