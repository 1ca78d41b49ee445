/*
 * Runs one gameplay scene from its start to its result. On Start it resets the static per-run
 * counters, fills the object pools and picks a level loader from the mode flags (special, boss
 * campaign, event, boss world, clan boss, campaign or endless); from then on Update drives the
 * outcome through the static state field. Other components end a run by setting state or by
 * calling ShowWin, ShowLose, ShowEndLess or the ShowWinMulti family. Update turns GameOver,
 * WinMulti, LoseMulti, Win4Pvp and Lose4PvP into one-time flows guarded by checkDelay, which
 * Relife clears for the next life. Reward methods compute gold, crystals and rank points, write
 * progress to PlayerPrefs and DecodeData, and report to analytics. Statics such as state,
 * levelScene, countSave and goldMake outlive the scene, so Start resets the run counters before it
 * loads anything.
 */
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OnEnable and OnDisable do their own work first and then call the base class, so the base hooks
/// still run.
/// </summary>
public class GameManager : PvPGameMonoBehaviour
{
	/// <summary>
	/// Values for the static state field. Update reacts directly to StartGame, WaitWin, GameOver,
	/// WinMulti, LoseMulti, Win4Pvp and Lose4PvP. Win and Playing are assigned by the result and
	/// revive methods.
	/// </summary>
	public enum State
	{
		GameOver,
		Playing,
		StartGame,
		Pause,
		WaitWin,
		Win,
		WinMulti,
		LoseMulti,
		DontLoadMulti,
		Die,
		Lose4PvP,
		Win4Pvp,
		Lose,
		WaitStart,
		Preparing
	}

	public MGCanvasHUD hud;

	/// <summary>
	/// Backing field for configGame. It stays null until the first read and also stays null if the
	/// resource is missing.
	/// </summary>
	private static LitJson.JsonData _configGame;

	/// <summary>
	/// Set in Awake, so the most recently awakened GameManager is the one that other code reaches.
	/// </summary>
	public static GameManager Instance;

	public UIGameplay uiGameplayController;

	/// <summary>
	/// Static list shared by every scene. It is the only source for GetClosestEnemyInRange and
	/// GetRandomEnemyInRange, and OnDisable clears it so enemies from an old scene are not
	/// targeted.
	/// </summary>
	public static List<Enemy> aliveEnemies = new List<Enemy>();

	public TrapManager trapManager;

	/// <summary>
	/// Static, so its value carries over a scene load until Start sets StartGame. Update then moves
	/// it to Playing on the next frame.
	/// </summary>
	public static State state = State.Playing;

	/// <summary>
	/// Set true by Relife and reset to false by each level loader. The event win and lose branches
	/// consult it when they compute goldMake.
	/// </summary>
	public static bool relifeInlevel = false;

	public bool endless = false;

	public GameObject uiObj;

	public GroupLife groupLife;

	/// <summary>
	/// Seconds accumulated while state is WaitWin. It is reset to zero when the 4.2 second wait
	/// ends and Win runs.
	/// </summary>
	float sec;

	/// <summary>
	/// One-shot guard shared by GameOver, Win, OutOfTime and the PvP result coroutines. Once it is
	/// set, none of them runs again until Relife clears it, which stops Update from reopening a
	/// result every frame.
	/// </summary>
	private bool checkDelay = false;

	/// <summary>
	/// Coin multiplier per event level, read at index levelScene - 1, so event levels must run from
	/// 1 to 20. For example, a win on event level 5 reads 2 and pays 10 * 2 = 20.
	/// </summary>
	private int[] eventCoinPerWave = new int[20]
	{
		1, 1, 1, 1, 2, 2, 2, 2, 3, 3,
		3, 4, 4, 4, 4, 5, 5, 5, 5, 5
	};

	public static int levelScene = 1;

	public bool isWinEndless = false;

	/// <summary>
	/// Remaining endless lives. LoadLevel sets it to 3 for a fresh or tournament run and restores
	/// it from SaveLife for a resumed run. LoseLife decrements it, and SaveLife pushes it to the
	/// HUD and PlayerPrefs.
	/// </summary>
	public int endlessLife = 0;

	public int dieByBossCampaign;

	public bool isCampaign = false;

	public bool bossCampaign = false;

	public bool multiPlayer = false;

	public bool fourPvP = false;

	public bool pvpTeam = false;

	public bool bossWorld = false;

	public bool multiClanTour = false;

	public bool firstWinLevelBoss = false;

	public GameObject titleMulti;

	/// <summary>
	/// Seconds elapsed since checkGameOver became true. Start zeroes it, and Update adds
	/// Time.deltaTime each frame while the flag holds.
	/// </summary>
	public static float timeGameOver;

	/// <summary>
	/// Turned on by the result screens (ShowLose, ShowEndLess, the endless stage win) and off by
	/// Start and Relife. It controls whether timeGameOver keeps counting.
	/// </summary>
	private bool checkGameOver = false;

	public GameObject obPause;

	/// <summary>
	/// Roll from 0 to 99 made in Start and again after every DropCrystal. CheckDropCrystal compares
	/// it with a threshold, so "percentDrop &gt;= 20 fails" means a 20% chance.
	/// </summary>
	private int percentDrop;

	public static int difficultLevelBoss = 1;

	public static int difficultLevelCampaign = 0;

	/// <summary>
	/// Count of deaths in this run, compared in GameOver against the allowed number of revives. It
	/// is static, so Start zeroes it, and endless runs save and restore it through CountSaveMe.
	/// </summary>
	public static int countSave = 0;

	public bool isEvent;

	public bool isBossWorld;

	public bool isClanBoss;

	public bool isTournament;

	private bool endEvent;

	/// <summary>
	/// Gold earned by the latest result. Start and the event loader zero it, RewardGold,
	/// RewardGoldEndless and the event branches set it, and the win and lose paths pass it to
	/// DailyTaskManager.
	/// </summary>
	public static int goldMake = 0;

	public static int goldBossMake = 0;

	public Dictionary<string, GameObject> LevelDict = new Dictionary<string, GameObject>();

	public GameObject player;

	public TimeController timeController;

	[Header("Special Mode")]

	public GameObject fxSpecialMode;

	public GameObject fxSpecialSkin;

	public bool isWinSpecialMode;

	[Header("MiniShip")]
	public int miniLeft;

	public int miniRight;

	public int replaceTurn;

	/// <summary>
	/// Progress marker set to 3 when an endless stage win or the WaitWin timer passes 2.8 seconds
	/// (only from 2), and to 1 by EndTrial.
	/// </summary>
	public int countMove;

	private bool showEndTournament;

	public int startShip;

	/// <summary>
	/// AllowDropMini clears it 2 seconds after ReCheckDropMini is called.
	/// </summary>
	public bool isDropMini;

	[Header("World Boss")]

	public GameObject boss1;

	public GameObject boss2;

	[Header("Clan Boss")]

	public GameObject clanBoss;

	public MGBossController clanBossController;

	/// <summary>
	/// Not read by any method in this class.
	/// </summary>
	public GameObject[] levelPrefabs;

	/// <summary>
	/// Linear scan for the nearest live enemy. A negative searchRange means no distance limit, and
	/// enemies listed in exclude are skipped. The strict &lt; means that of two enemies at equal
	/// distance the one earlier in aliveEnemies wins. Returns null when nothing qualifies.
	/// </summary>
	public Enemy GetClosestEnemyInRange(Vector3 fromPoint, float searchRange = -1, List<Enemy> exclude = null)
	{
		Enemy result = null;
		float closestDistance = float.MaxValue;
		foreach (Enemy aliveEnemy in aliveEnemies)
		{
			if (exclude != null && exclude.Contains(aliveEnemy))
			{
				continue;
			}
			float magnitude = (aliveEnemy.transform.position - fromPoint).magnitude;
			// Both conditions must hold: the enemy is inside the range (or there is no range), and
			// it is closer than the best so far.
			if ((searchRange < 0f || searchRange >= magnitude) && magnitude < closestDistance)
			{
				closestDistance = magnitude;
				result = aliveEnemy;
			}
		}
		return result;
	}

	/// <summary>
	/// Picks a uniformly random live enemy. With searchRange &gt; 0 only enemies within that
	/// distance count; otherwise every enemy not in exclude is a candidate. Returns null when
	/// aliveEnemies is empty or no candidate remains.
	/// </summary>
	public Enemy GetRandomEnemyInRange(Vector3 fromPoint, float searchRange = -1, List<Enemy> exclude = null)
	{
		if (aliveEnemies.Count == 0)
		{
			return null;
		}
		Enemy result = null;
		List<Enemy> candidates = new List<Enemy>();
		if (searchRange > 0f)
		{
			foreach (Enemy aliveEnemy in aliveEnemies)
			{
				if (exclude != null && exclude.Contains(aliveEnemy))
				{
					continue;
				}
				float magnitude = (aliveEnemy.transform.position - fromPoint).magnitude;
				if (magnitude <= searchRange)
				{
					candidates.Add(aliveEnemy);
				}
			}
			if (candidates.Count > 0)
			{
				// Random.Range with int arguments excludes the upper bound, so the index stays
				// between 0 and Count - 1.
				result = candidates[Random.Range(0, candidates.Count)];
			}
		}
		else
		{
			foreach (Enemy aliveEnemy2 in aliveEnemies)
			{
				if (exclude == null || !exclude.Contains(aliveEnemy2))
				{
					candidates.Add(aliveEnemy2);
				}
			}
		}
		if (candidates.Count > 0)
		{
			result = candidates[Random.Range(0, candidates.Count)];
		}
		return result;
	}

	/// <summary>
	/// Lazily parses the game config from Resources on first access and caches it in _configGame.
	/// If the asset is missing the result is null, and each later read tries the load again.
	/// </summary>
	public static LitJson.JsonData configGame
	{
		get
		{
			if (_configGame == null)
			{
				_configGame = loadData("DataGeneral/Game");
			}
			return _configGame;
		}
	}

	/// <summary>
	/// Publishes this instance before anything else, because Start and other components reach the
	/// manager through Instance. It initialises the effect manager and creates the HUD from
	/// Resources only when none was assigned in the scene.
	/// </summary>
	public virtual void Awake()
	{
		Instance = this;
		MGEffectManager.Init();
		if (hud == null)
		{
			hud = Object.Instantiate(Resources.Load<GameObject>("MG/CanvasHUD")).GetComponent<MGCanvasHUD>();
		}
	}

	/// <summary>
	/// Loads a TextAsset from Resources and maps its text to LitJson data. Returns null when the
	/// path has no TextAsset.
	/// </summary>
	public static LitJson.JsonData loadData(string path)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		if (textAsset != null)
		{
			return LitJson.JsonMapper.ToObject(textAsset.text);
		}
		return null;
	}

	/// <summary>
	/// The tournament event subscription here must be matched by the unsubscription in OnDisable,
	/// so isTournament must not change while the object is enabled. Otherwise the handler stays
	/// attached to the TournamentHandler singleton.
	/// </summary>
	public override void OnEnable()
	{
		if (isTournament)
		{
			TSingleton<TournamentHandler>.Instance.OnTournamentEvent += OnTournamentEvent;
		}
		base.OnEnable();
	}

	/// <summary>
	/// Ends an endless run as a win. It does nothing if the win dialog is already open, which keeps
	/// repeated calls from double rewarding. It raises the best milestone when the current one is
	/// higher, reports the victory and shows the result after a delay.
	/// </summary>
	public void ShowEndLessStageWin()
	{
		if (!uiGameplayController.dialogWin.activeInHierarchy)
		{
			int getSaveMileStone = EndlessLevelGenerator.GetSaveMileStone;
			if (AchivermentManager.maxStagePassEndless < getSaveMileStone)
			{
				AchivermentManager.maxStagePassEndless = getSaveMileStone;
				Singleton<AchivermentManager>.Instance.UpdateData();
			}
			Singleton<AnalysticManager>.Instance.StateVictoryEndless(getSaveMileStone);
			countMove = 3;
			StartCoroutine(WaitShowResultEndless());
		}
	}

	/// <summary>
	/// After 1.2 seconds it sets state to Win, pays the endless reward, opens the win dialog,
	/// restores normal time scale and starts the game-over timer.
	/// </summary>
	private IEnumerator WaitShowResultEndless()
	{
		yield return new WaitForSeconds(1.2f);
		state = State.Win;
		RewardGoldEndless();
		uiGameplayController.dialogWin.SetActive(true);
		uiGameplayController.HideUiObj();
		uiGameplayController.bgDark.SetActive(true);
		Time.timeScale = 1f;
		checkGameOver = true;
	}

	/// <summary>
	/// Besides unhooking the tournament event, it clears the static enemy list so the next scene
	/// starts with no stale targets.
	/// </summary>
	public override void OnDisable()
	{
		if (isTournament)
		{
			TSingleton<TournamentHandler>.Instance.OnTournamentEvent -= OnTournamentEvent;
		}
		aliveEnemies.Clear();
		base.OnDisable();
	}

	/// <summary>
	/// Fills the object pools by spawning one object of each listed type far from the origin and
	/// despawning it straight away. Boss world and clan boss scenes skip this step. Event scenes
	/// use a list without "BonusQuest".
	/// </summary>
	private void InitSpawn()
	{
		if (isBossWorld)
		{
			return;
		}
		if (isClanBoss)
		{
			return;
		}
		Vector3 position = new Vector3(1000f, 0f, 0f);
		string[] poolNames = null;
		if (isEvent)
		{
			poolNames = new string[18]
			{
				"EnemyNew", "BullPlayer", "Rock", "Bonus", "BonusMini", "Explosion", "BullEnemy", "EffBossHit", "EffHitBull8", "EffHitBull8Skin1",
				"EffDie", "EffHitBull7", "EffHitBull10", "EffHitShield", "BullPlayerNew2", "Rocket", "RocketMiniShip", "fireball"
			};
		}
		else
		{
			poolNames = new string[19]
			{
				"EnemyNew", "BullPlayer", "Rock", "Bonus", "BonusQuest", "BonusMini", "Explosion", "BullEnemy", "EffBossHit", "EffHitBull8",
				"EffHitBull8Skin1", "EffDie", "EffHitBull7", "EffHitBull10", "EffHitShield", "BullPlayerNew2", "Rocket", "RocketMiniShip", "fireball"
			};
		}

		for (int i = 0; i < poolNames.Length; i++)
		{
			Transform pooled = PoolUtils.Spawn(poolNames[i], position, Quaternion.identity);
			PoolUtils.Despawn(pooled, false);
		}
	}

	/// <summary>
	/// Scene entry point. It records first-play flags per mode, fills the pools, resets the static
	/// gold and drop counters, counts the owned mini ships, finds the Player, and rolls percentDrop
	/// before it sets StartGame and calls LoadLevel last. The Player lookup assumes a Player exists
	/// in the scene.
	/// </summary>
	public virtual void Start()
	{
		if (isEvent && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_EVENT, 0) == 0)
		{
			PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_EVENT, 1);
		}
		if (isBossWorld && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_BOSSWORLD, 0) == 0)
		{
			PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_BOSSWORLD, 1);
		}
		if (isTournament && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_TOURNAMENT, 0) == 0)
		{
			PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_TOURNAMENT, 1);
		}
		if ((multiPlayer || fourPvP) && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_PVP, 0) == 0)
		{
			PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_PVP, 1);
		}
		InitSpawn();
		goldMake = 0;
		goldBossMake = 0;
		// Clears the first 10 entries of the static drop table, because its values survive scene
		// loads.
		for (int i = 0; i < 10; i++)
		{
			GAMESTATE.turnDropSpaceShip[i] = 0;
		}
		GAMESTATE.turnPercentDropSpaceShip = 0;
		CheckAvaiableMini();
		player = FindObjectOfType<Player>().gameObject;
		countSave = 0;
		ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
		if (isTournament)
		{
			Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Tourmament);
		}
		checkGameOver = false;
		timeGameOver = 0f;
		ItemManager.checkDrop = false;
		ItemManager.statusFirstGame = false;
		ItemManager.isPassCampaign = false;
		percentDrop = Random.Range(0, 100);
		state = State.StartGame;
		// Analytics game state is 3 in the tutorial and 100 + levelScene otherwise; level 7, for
		// example, reports 107.
		if (TSingleton<GameContext>.Instance.isTutorial)
		{
			Singleton<AnalysticManager>.Instance.SetGameStateProperties(3);
		}
		else
		{
			Singleton<AnalysticManager>.Instance.SetGameStateProperties(100 + levelScene);
		}
		LoadLevel();
	}

    /// <summary>
    /// Shows the special-skin effect or the special-mode effect, then creates the prefab
    /// "LevelSpecial" + ItemManager.levelSpecial at the origin. A missing resource leaves prefab
    /// null.
    /// </summary>
    private void LoadSpecialLevel()
    {
        if (ItemManager.isSpecialSkin)
        {
            fxSpecialSkin.SetActive(true);
        }
        else
        {
            fxSpecialMode.SetActive(true);
        }

        GameObject prefab = (GameObject)Resources.Load("LevelSpecial" + ItemManager.levelSpecial);
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.SpecialMode);
    }

    /// <summary>
    /// Clears the revive flag and this run's gold, then creates the event level prefab named by
    /// levelScene. For example, levelScene 3 loads "DataEvent/Level3".
    /// </summary>
    private void LoadEventLevel()
    {
        relifeInlevel = false;
        goldMake = 0;
        GameObject prefab = (GameObject)Resources.Load("DataEvent/Level" + levelScene);
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Event);
    }

    /// <summary>
    /// Same steps as the event loader, but the prefab index comes from
    /// ItemManager.levelDroneSpecial. It also reports ModePlay.Event.
    /// </summary>
    private void LoadDroneSpecial()
    {
        relifeInlevel = false;
        goldMake = 0;
        GameObject prefab = (GameObject)Resources.Load("DataDroneSpecial/Level" + ItemManager.levelDroneSpecial);
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Event);
    }

    /// <summary>
    /// Builds the boss prefab name from levelScene and difficultLevelBoss, optionally with an "old"
    /// infix, unless the debug hotkey supplies an override name. For example, level 8 at difficulty
    /// 2 gives "LevelBoss8-2", or "LevelBoss8old-2" with the toggle on. Resources are tried first;
    /// otherwise the prefab is requested from a bundle, and _LoadBossLevel runs when it arrives.
    /// </summary>
    private void LoadBossLevel()
    {
        relifeInlevel = false;
        string path;
        path = (MGDebugHotkey.instance != null && MGDebugHotkey.instance.txtBossIdOverride != null
                && !string.IsNullOrEmpty(MGDebugHotkey.instance.txtBossIdOverride.text))
            ? MGDebugHotkey.instance.txtBossIdOverride.text
            : "LevelBoss" + levelScene + (MGDebugHotkey.instance != null && MGDebugHotkey.instance.tglUseOldBoss != null && MGDebugHotkey.instance.tglUseOldBoss.isOn ? "old" : string.Empty)
            + "-" + difficultLevelBoss;

        GameObject prefab = (GameObject)Resources.Load("DataBossCampaign/" + path);
        if (prefab != null)
        {
            _LoadBossLevel(prefab);
        }
        else
        {
            // The bundle name switches at level 80: "levelboss84plus" above it and
            // "levelboss1plus" otherwise. The last argument passes whether levelScene is at most
            // 80.
            MGLoadBundle.instance.GetPrefab(levelScene > 80 ? "levelboss84plus" : "levelboss1plus", path, (go) =>
            {
                _LoadBossLevel(go);
            }, levelScene <= 80);
        }
    }

    /// <summary>
    /// Shared by the Resources path and the bundle callback, so the level is instantiated and
    /// reported once whichever path supplies it.
    /// </summary>
    void _LoadBossLevel(GameObject prefab)
    {
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.BossMode);
    }

    /// <summary>
    /// Activates the clan boss and gives it the sum of the startHp array as maximum HP together
    /// with the current HP from GAMESTATE.
    /// </summary>
    private void LoadClanBoss()
    {
        clanBoss.SetActive(true);
        clanBossController.Multi_SetBossHP(Singleton<DungRequestBehaviour>.Instance.SumLongArray(GAMESTATE.clanBoss.startHp), GAMESTATE.clanBoss.currHp);
    }

    /// <summary>
    /// bossType 0 shows boss1 and any other value shows boss2; the two are always set opposite to
    /// each other.
    /// </summary>
    private void LoadBossWorld()
    {
        if (GAMESTATE.bossWorld.bossType == 0)
        {
            boss1.SetActive(true);
            boss2.SetActive(false);
        }
        else
        {
            boss1.SetActive(false);
            boss2.SetActive(true);
        }
    }

    /// <summary>
    /// The tutorial returns before any prefab loads. Otherwise "Level" + levelScene comes from
    /// Resources, or from the same bundles that the boss loader uses, chosen by the same level 80
    /// split.
    /// </summary>
    private void LoadCampainLevel()
    {
        relifeInlevel = false;
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            return;
        }

        string path = "Level" + levelScene;
        GameObject prefab = (GameObject)Resources.Load(path);
        if (prefab != null)
        {
            _LoadCampainLevel(prefab);
        }
        else
        {
            MGLoadBundle.instance.GetPrefab(levelScene > 80 ? "levelboss84plus" : "levelboss1plus", path, (go) =>
            {
                _LoadCampainLevel(go);
            }, levelScene <= 80);
        }
    }

    /// <summary>
    /// Callback target for both load paths, so instantiation and the Campaign analytics call happen
    /// once.
    /// </summary>
    private void _LoadCampainLevel(GameObject prefab)
    {
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Camgpaign);
    }

    /// <summary>
    /// Chooses the loader by priority: a boss test scene skips loading entirely, then special mode
    /// (drone or not), then boss campaign. Without endless it tries event, boss world, clan boss
    /// and finally campaign. Endless runs set the lives before the delayed endless start.
    /// </summary>
    private void LoadLevel()
    {
        if (MGBossTest.instance != null) return;
        if (ItemManager.isSpecialMode)
        {
            if (ItemManager.isSpecialDrone)
            {
                trapManager.gameObject.SetActive(true);
                LoadDroneSpecial();
            }
            else
            {
                LoadSpecialLevel();
            }
            return;
        }
        if (bossCampaign)
        {
            LoadBossLevel();
        }
        else if (!endless)
        {
            if (isEvent)
            {
                LoadEventLevel();
                trapManager.gameObject.SetActive(true);
            }
            else if (isBossWorld)
            {
                LoadBossWorld();
            }
            else if (isClanBoss)
            {
                LoadClanBoss();
            }
            else
            {
                // Campaign levels from 149 upward also turn on the trap manager.
                if (levelScene >= 149)
                {
                    trapManager.gameObject.SetActive(true);
                }
                LoadCampainLevel();
            }
        }
        else
        {
            // Tournament runs always start with 3 lives. A regular endless run uses 3 lives when
            // SaveGameNew is 0, and otherwise restores the lives and revive count written by
            // SaveEndless and SaveLife.
            if (isTournament)
            {
                AchivermentManager.timeJoinTournament++;
                Singleton<AchivermentManager>.Instance.UpdateData();
                DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 24);
                endlessLife = 3;
            }
            else if (PlayerPrefs.GetInt("SaveGameNew") == 0)
            {
                endlessLife = 3;
                countSave = 0;
            }
            else
            {
                endlessLife = PlayerPrefs.GetInt("SaveLife", 0);
                countSave = PlayerPrefs.GetInt("CountSaveMe", 0);
            }
            groupLife.UpdateLife(endlessLife);
            StartCoroutine(LoadEndlessLevel(1f));
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.EndLess);
        }
    }

    /// <summary>
    /// Counts how many mini ship slots, 1 through MAX_DRONE, GetMiniShip reports as 1, and stores
    /// the count in a static on ItemManager.
    /// </summary>
    private void CheckAvaiableMini()
    {
        ItemManager.countAvaiableMini = 0;
        for (int i = 1; i <= SyncDataUtil.MAX_DRONE; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
            {
                ItemManager.countAvaiableMini++;
            }
        }
    }

    /// <summary>
    /// Handles tournament events. If a pause popup is open it resumes time and sound, hides the
    /// popup, and calls itself again from the hide callback, so the event is handled once the popup
    /// is gone.
    /// </summary>
    private void OnTournamentEvent(EventFireState tstate)
    {
        UIPause uIPause = FindObjectOfType<UIPause>();
        if (uIPause != null)
        {
            Time.timeScale = 1f;
            ItemManager.isPause = false;
            AudioListener.volume = SoundManager.MAX_VOLUME;
            ABIPlugins.SingletonPopup<UIPause>.Instance.Hide(delegate
            {
                OnTournamentEvent(tstate);
            });
            return;
        }
        // On StartReward it sends the match result, then shows a confirm dialog that loads the
        // Tournament scene. This happens when the player is alive (once, guarded by endEvent),
        // when the Save Me dialog is open, or when the endless dialog is open. In every
        // StartReward path endEvent ends up true.
        if (tstate == EventFireState.StartReward)
        {
            string localizedValue = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_tournament_end);
            SendEndGameTournament();
            if (!Player.Instance.IsDeath)
            {
                if (!endEvent)
                {
                    endEvent = true;
                    PlayerController.Instance.gameObject.SetActive(false);
                    showEndTournament = true;
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(localizedValue, null, delegate
                    {
                        Singleton<WaitScene>.Instance.LoadScene("Tournament");
                    }, string.Empty);
                }
            }
            else if (UIGameplay.instance.dialogSaveMe.activeInHierarchy)
            {
                UIGameplay.instance.HideSaveMe();
                showEndTournament = true;
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(localizedValue, null, delegate
                {
                    Singleton<WaitScene>.Instance.LoadScene("Tournament");
                }, string.Empty);
            }
            else if (UIGameplay.instance.dialogEndless.activeInHierarchy)
            {
                UIGameplay.instance.dialogEndless.SetActive(false);
                showEndTournament = true;
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(localizedValue, null, delegate
                {
                    Singleton<WaitScene>.Instance.LoadScene("Tournament");
                }, string.Empty);
            }
            endEvent = true;
        }
    }

    /// <summary>
    /// After the delay it resets campaign difficulty and starts endless. A tournament always starts
    /// fresh. A regular run starts fresh when no save is pending; otherwise it restores the saved
    /// state, clears SaveGameNew so the save is used only once, and resumes from the last wave.
    /// </summary>
    private IEnumerator LoadEndlessLevel(float delay)
    {
        yield return new WaitForSeconds(delay);
        difficultLevelCampaign = 0;
        if (isTournament)
        {
            relifeInlevel = false;
            LevelManager.Instance.StartEndless();
        }
        else
        {
            if (PlayerPrefs.GetInt("SaveGameNew") == 0)
            {
                // A fresh run whose saved ship type is 9 also sets the STATE_GUN10_ENDLESS flag.
                if (PlayerPrefs.GetInt("SaveTypeShip",0) == 9)
                {
                    PlayerPrefs.SetInt(GAMESTATE.STATE_GUN10_ENDLESS, 1);
                }
                LevelManager.Instance.StartEndless();
            }
            else
            {
                UpdateSaveEndlessState();
                PlayerPrefs.SetInt("SaveGameNew", 0);
                LevelManager.Instance.StartLastEndless();
            }
        }
    }

    /// <summary>
    /// Restores a saved endless run: lives, the ship and its power (only when startShip is 0), the
    /// power label, and the boom, invisibility and life items. It only acts outside tournaments and
    /// while SaveGameNew is non-zero, so it must run before LoadEndlessLevel clears that key.
    /// </summary>
    private void UpdateSaveEndlessState()
    {
        Debug.LogError("UpdateSaveEndlessState");
        if (!isTournament && PlayerPrefs.GetInt("SaveGameNew") != 0)
        {
            endlessLife = PlayerPrefs.GetInt("SaveLife", 0);
            groupLife.UpdateLife(endlessLife);
            if (startShip == 0)
            {
                Player.Instance.SetShip(PlayerPrefs.GetInt("SaveTypeShip", 0), PlayerPrefs.GetInt("SavePower", 0));
            }
            if (PowerController.Instance != null)
            {
                PowerController.Instance.UpdateText();
            }
            if (PlayerPrefs.GetInt("ActiveItemBoom", 0) == 1)
            {
                ItemManager.activeBoom = true;
            }
            if (PlayerPrefs.GetInt("ActiveItemInvi", 0) == 1)
            {
                ItemManager.activeInvi = true;
            }
            if (PlayerPrefs.GetInt("ActiveLife", 0) == 1)
            {
                ItemManager.life = true;
            }
        }
    }

    /// <summary>
    /// Returns 1 when no Player is in the scene, and otherwise the player's current power.
    /// </summary>
    public int GetLevelBullPlayer()
    {
        if (FindObjectOfType<Player>() == null)
        {
            return 1;
        }
        return Player.Instance.GetPower();
    }

    /// <summary>
    /// Brings the player back after Save Me. It shows the UI and music, sets Playing, reactivates
    /// and revives the player, sets endless lives to 1 and resumes the bullet timer. Clearing
    /// checkDelay and checkGameOver lets the next death run GameOver again.
    /// </summary>
    public void Relife()
    {
        uiGameplayController.ShowUiObj();
        uiGameplayController.PlayMusicBackground();
        state = State.Playing;
        player.SetActive(true);
        Player.Instance.Relife();
        if (endless)
        {
            endlessLife = 1;
            groupLife.UpdateLife(endlessLife);
        }
        relifeInlevel = true;
        UbhTimer.Instance.Resume();
        checkDelay = false;
        checkGameOver = false;
    }

    public void EndRelife()
    {
    }

    /// <summary>
    /// Writes the current endless run to PlayerPrefs so that LoadLevel can resume it: the best wave
    /// (as wave - 1), wave count, power, lives, ship type, item flags, and SaveGameNew = 1. It acts
    /// only in Endless mode with a Player present, and it clears active invisibility first.
    /// </summary>
    public void SaveEndless()
    {
        if (!(FindObjectOfType<Player>() == null) && GetGameMode() == GamePlayMode.Endless)
        {
            if (ItemManager.isInvi)
            {
                ItemManager.isInvi = false;
            }
            EndlessLevelGenerator.SaveHighestWave(LevelManager.Instance.GetWave() - 1);
            Singleton<EndlessLevelGenerator>.Instance.SaveEndless();
            PlayerPrefs.SetInt("SaveNumOfWave", LevelManager.Instance.GetNumOfWave());
            PlayerPrefs.SetInt("SavePower", Player.Instance.GetPower());
            SaveLife();
            PlayerPrefs.SetInt("SaveTypeShip", Player.Instance.GetTypeShip());
            PlayerPrefs.SetInt("SaveGameNew", 1);
            PlayerPrefs.SetInt("ActiveItemBoom", (!ItemManager.activeBoom) ? 0 : 1);
            PlayerPrefs.SetInt("ActiveItemInvi", (!ItemManager.activeInvi) ? 0 : 1);
            PlayerPrefs.SetInt("ActiveLife", (!ItemManager.life) ? 0 : 1);
        }
    }

    /// <summary>
    /// Only decrements; the count can go below zero here. Call SaveLife to update the HUD and
    /// persist the value.
    /// </summary>
    public void LoseLife()
    {
        endlessLife--;
    }

    /// <summary>
    /// Maps the flags to a single mode by priority: PvP, boss campaign, event, tournament, boss
    /// world, clan boss, endless, and Campaign as the default. An endless tournament therefore
    /// reports Tournament.
    /// </summary>
    public GamePlayMode GetGameMode()
    {
        if (fourPvP || multiPlayer)
        {
            return GamePlayMode.PVP;
        }
        if (bossCampaign)
        {
            return GamePlayMode.BossCampaign;
        }
        if (isEvent)
        {
            return GamePlayMode.Event;
        }
        if (isTournament)
        {
            return GamePlayMode.Tournament;
        }
        if (isBossWorld)
        {
            return GamePlayMode.BossWorld;
        }
        if (isClanBoss)
        {
            return GamePlayMode.ClanBoss;
        }
        if (endless && !fourPvP && !multiPlayer && !bossCampaign && !isEvent && !isTournament)
        {
            return GamePlayMode.Endless;
        }
        return GamePlayMode.Campaign;
    }

    /// <summary>
    /// Refreshes the lives display when one is assigned and persists the lives and the revive count
    /// for a resumed endless run.
    /// </summary>
    public void SaveLife()
    {
        if (groupLife != null)
        {
            groupLife.UpdateLife(endlessLife);
        }
        PlayerPrefs.SetInt("SaveLife", endlessLife);
        PlayerPrefs.SetInt("CountSaveMe", countSave);
    }

    /// <summary>
    /// Advances the game-over timer, moves StartGame to Playing, runs the WaitWin countdown, and
    /// dispatches the end-of-match states. The PvP states each start one result coroutine because
    /// checkDelay is set first. A boss world scene runs out of time once timebonus reaches 600.
    /// </summary>
    public virtual void Update()
    {
        if (checkGameOver)
        {
            timeGameOver += Time.deltaTime;
        }
        if (state == State.StartGame)
        {
            state = State.Playing;
        }
        if (state == State.WaitWin)
        {
            sec += Time.deltaTime;
            // During WaitWin, countMove moves from 2 to 3 at 2.8 seconds, and at 4.2 seconds the
            // state becomes Win and the timer resets. Both tests use >=, so a long frame still
            // fires them.
            if (sec >= 2.8f && countMove == 2)
            {
                countMove = 3;
            }
            if (sec >= 4.2f)
            {
                state = State.Win;
                Win();
                sec = 0f;
            }
        }
        switch (state)
        {
            case State.GameOver:
                GameOver();
                break;
            case State.WinMulti:
                if (!checkDelay)
                {
                    checkDelay = true;
                    StartCoroutine(ShowVictoryPVP2Player(2f));
                }
                break;
            case State.LoseMulti:
                if (!checkDelay)
                {
                    checkDelay = true;
                    UbhTimer.Instance.Pause();
                    StartCoroutine(ShowDefeatPVP2Player(2f));
                }
                break;
            case State.Win4Pvp:
                if (!checkDelay)
                {
                    checkDelay = true;
                    UbhTimer.Instance.Pause();
                    StartCoroutine(ShowVictoryPVP4Player(2f));
                }
                break;
            case State.Lose4PvP:
                if (!checkDelay)
                {
                    checkDelay = true;
                    UbhTimer.Instance.Pause();
                    StartCoroutine(ShowDefeatPvP4Player(2f));
                }
                break;
        }
        if (isBossWorld && timeController.timebonus >= 600)
        {
            OutOfTime();
        }
    }

    /// <summary>
    /// Stops play once per life, because checkDelay blocks the per-frame calls from Update. It
    /// hides pause, tweens the player to local Y 1500 over 2 seconds, and opens the out-of-time
    /// dialog when the tween completes.
    /// </summary>
    private void OutOfTime()
    {
        if (!checkDelay)
        {
            Time.timeScale = 1f;
            uiGameplayController.btnPause.gameObject.SetActive(false);
            checkDelay = true;
            Player.Instance.gameObject.transform.DOLocalMoveY(1500f, 2f).SetEase(Ease.InQuad).OnComplete(delegate
            {
                ShowOutOfTime();
            });
        }
    }

    /// <summary>
    /// Guarded by the dialog's active state, so a second completion does not reopen the dialog or
    /// hide the UI again.
    /// </summary>
    private void ShowOutOfTime()
    {
        if (!uiGameplayController.dialogOutOfTime.activeInHierarchy)
        {
            Time.timeScale = 1f;
            uiGameplayController.HideUiObj();
            uiGameplayController.dialogOutOfTime.SetActive(true);
        }
    }

    /// <summary>
    /// Called from Update once the WaitWin delay ends. checkDelay makes sure ShowWin runs only once
    /// per life.
    /// </summary>
    private void Win()
    {
        if (!checkDelay)
        {
            Time.timeScale = 1f;
            uiGameplayController.btnPause.gameObject.SetActive(false);
            ShowWin();
            checkDelay = true;
        }
    }

    /// <summary>
    /// Campaign win reward. Gold comes from EndGameGoldManager with divisor 1, or 10 for a repeat
    /// win (secondTime). Boss levels (levelScene divisible by 4) also record the boss level and
    /// compute boss gold. x2Gold doubles both amounts; otherwise Golden_Subscription multiplies
    /// them by 1.2 and truncates, so 1250 becomes 1500. The tutorial fixes gold at 1000.
    /// </summary>
    private void RewardGold(bool secondTime = false)
    {
        EndGameGoldManager endGameGoldManager = new EndGameGoldManager();
        int rewardDivisor = ((!secondTime) ? 1 : 10);
        goldMake = endGameGoldManager.TotalCampainGoldReward(levelScene, difficultLevelCampaign, rewardDivisor, ItemManager.vip);
        if (levelScene % 4 == 0)
        {
            PlayerPrefs.SetInt("LevelBoss", levelScene);
            DecodeData.Set(GAMESTATE.LEVEL_BOSS, levelScene);
            Singleton<ItemManager>.Instance.UpdateValueBoss();
            goldBossMake = endGameGoldManager.CampainGoldBossReward(levelScene, difficultLevelCampaign, rewardDivisor, ItemManager.vip);
        }
        if (PlayerPrefs.GetInt("x2Gold") == 1)
        {
            goldBossMake *= 2;
            goldMake *= 2;
        }
        else if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
        {
            goldBossMake = (int)((float)goldBossMake * 1.2f);
            goldMake = (int)((float)goldMake * 1.2f);
        }
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            goldMake = 1000;
        }
        StartCoroutine(ShowGold(goldMake, CollectGold.Campaign));
    }

    /// <summary>
    /// Main win path. It feeds the difficulty controller, triggers one-time prompts once enough
    /// levels are passed, and returns early into the special result dialog in special mode.
    /// Otherwise it pays and records progress per mode and opens the win dialog. The dialogWin
    /// check keeps a second call from paying twice.
    /// </summary>
    public void ShowWin()
    {
        if (IsAffectDiffiult())
        {
            TSingleton<LevelDifficultController>.Instance.Win();
        }
        // The push prompt and the interstitial timer start once each, guarded by flags in
        // PlayerPrefs.
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= 3 && PlayerPrefs.GetInt("PushPermission", 0) == 0)
        {
            PlayerPrefs.SetInt("PushPermission", 1);
            Singleton<Notification>.Instance.ReciveMessage();
        }
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.start_spam_level_inter) && PlayerPrefs.GetInt("StartCountSpamInter", 0) == 0)
        {
            PlayerPrefs.SetInt("StartCountSpamInter", 1);
            Singleton<ItemManager>.Instance.StartTimeSpamInter();
        }
        if (levelScene == 10 && !bossCampaign && !isEvent && !isTournament && !endless && !fourPvP && !multiPlayer && PlayerPrefs.GetInt("eventFire", 0) == 0 && !isBossWorld && !isClanBoss)
        {
            FirebaseAnalytics.LogEvent("Campaign_PassLevel_10");
        }
        if (ItemManager.isSpecialMode)
        {
            isWinSpecialMode = true;
			if (ItemManager.isSpecialDrone)
			{
				UIGameplay.instance.dialogSpecialDroneResult.SetActive(true);
			}
			else
			{
				UIGameplay.instance.dialogSpecialResult.SetActive(true);
			}
            return;
        }
        if (!uiGameplayController.dialogWin.activeInHierarchy)
        {
            Time.timeScale = 1f;
            uiGameplayController.HideUiObj();
            if (!bossCampaign)
            {
                // Event wins pay 10 times the level's multiplier. Levels below 20 unlock the next
                // event level; level 20 marks the event as fully passed instead.
                if (isEvent)
                {
                    if (levelScene != 20)
                    {
                        goldMake = 10 * eventCoinPerWave[levelScene - 1];
                        DecodeData.Set("Level" + GAMESTATE.nameEvent, levelScene + 1);
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent, 0) == 0)
                        {
                            PlayerPrefs.SetInt("PassAll" + GAMESTATE.nameEvent, 1);
                        }
                        if (!relifeInlevel)
                        {
                            goldMake = 10 * eventCoinPerWave[levelScene - 1];
                        }
                        else
                        {
                            goldMake = 10 * eventCoinPerWave[levelScene - 1] - goldMake;
                        }
                    }
                    ItemManager.statusFirstGame = true;
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else if (isBossWorld)
                {
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else if (isClanBoss)
                {
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else
                {
                    // The first win on a boss level at this difficulty sets firstWinLevelBoss; the
                    // key joins the level and the difficulty, so level 8 at difficulty 1 uses
                    // "WinBoss81".
                    if (levelScene % 4 == 0 && PlayerPrefs.GetInt("WinBoss" + levelScene + difficultLevelCampaign, 0) == 0)
                    {
                        PlayerPrefs.SetInt("WinBoss" + levelScene + difficultLevelCampaign, 1);
                        firstWinLevelBoss = true;
                    }
                    // Winning the highest unlocked level (below MAX_LEVEL) unlocks the next level,
                    // marks this one passed with value 1, pays the full reward and counts the
                    // campaign achievement.
                    if (levelScene == DecodeData.Get(GAMESTATE.LEVEL, 1) && levelScene < SyncDataUtil.MAX_LEVEL)
                    {
                        DecodeData.Set(GAMESTATE.PASS_CAMPAIGN + levelScene, 1);
                        DecodeData.Set(GAMESTATE.LEVEL, levelScene + 1);
                        Singleton<AnalysticManager>.Instance.SetLevelProperties();
                        ItemManager.statusFirstGame = true;
                        RewardGold();
                        if (levelScene < SyncDataUtil.MAX_LEVEL && !bossCampaign && !TSingleton<GameContext>.Instance.isTutorial)
                        {
                            AchivermentManager.levelPassCampaignMode++;
                            Singleton<AchivermentManager>.Instance.UpdateData();
                            if (levelScene == 10)
                            {
                                FirebaseAnalytics.LogEvent("Campaign_WIN_LV_" + levelScene + "_" + difficultLevelCampaign, "Android:" + levelScene, null);
                            }
                            int turn;

                            Singleton<AnalysticManager>.Instance.WinCamPaign((LevelCaimpaign)difficultLevelCampaign, levelScene, PlayerController.Instance.typeBull);

                            // While the player is on the LevelStuck level, TotalTurn counts
                            // losses. The first win reports that count, resets it and moves
                            // LevelStuck on by one.
                            if (PlayerPrefs.GetInt("LevelStuck", 1) == levelScene)
                            {
                                turn = PlayerPrefs.GetInt("TotalTurn", 0);
                                PlayerPrefs.SetInt("TotalTurn", 0);
                                Singleton<AnalysticManager>.Instance.FirstTimeLevelWin(levelScene, turn);
                                PlayerPrefs.SetInt("LevelStuck", PlayerPrefs.GetInt("LevelStuck", 1) + 1);
                            }
                            GAMESTATE.lastLoseLevel = 0;
                            var param = new System.Collections.Generic.Dictionary<string, object>();
                            param["fb_content_id"] = "Campaign";
                            param["fb_level"] = AchivermentManager.levelPassCampaignMode;

                            SingletonGame<FBManager>.Instance.PutEventFB(Facebook.Unity.AppEventName.AchievedLevel, 1f, param);
                        }
                        ItemManager.isPassCampaign = true;
                    }
                    else
                    {
                        // For a replay, PASS_CAMPAIGN + level stores the next difficulty to clear.
                        // Winning exactly that difficulty raises it by one, capped at 3, and pays
                        // in full. Any other difficulty pays the tenth reward. For example, a
                        // stored 1 with difficulty 1 played stores 2; playing 0 instead gets the
                        // divisor of 10.
                        if (DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + levelScene, 1) == difficultLevelCampaign)
                        {
                            int nextDifficulty = difficultLevelCampaign + 1;
                            if (nextDifficulty > 3)
                            {
                                nextDifficulty = 3;
                            }
                            DecodeData.Set(GAMESTATE.PASS_CAMPAIGN + levelScene, nextDifficulty);
                            RewardGold();
                        }
                        else
                        {
                            RewardGold(true);
                            // Level 0 is the trial. After paying it leaves through EndTrial and
                            // skips the analytics and the item reset below.
                            if (levelScene == 0)
                            {
                                StartCoroutine(EndTrial());
                                ItemManager.startShip = 0;
                                return;
                            }
                        }
                        if (levelScene == 10)
                        {
                            FirebaseAnalytics.LogEvent("Campaign_WIN_LV_" + levelScene + "_" + difficultLevelCampaign, "Android:" + levelScene, null);
                        }
                        Singleton<AnalysticManager>.Instance.WinCamPaign((LevelCaimpaign)difficultLevelCampaign, levelScene, PlayerController.Instance.typeBull);
                        GAMESTATE.lastLoseLevel = 0;
                    }
                    // Consumable loadout flags are cleared after each campaign win so they do not
                    // carry into the next run.
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                    DailyTaskManager.UpdateData(goldMake, 0, 0, 0);
                }
            }
            uiGameplayController.fxWin.SetActive(true);
            uiGameplayController.dialogWin.SetActive(true);
        }
    }

    /// <summary>
    /// Credits the gold at once; the one-second wait that follows only delays the end of the
    /// coroutine.
    /// </summary>
    private IEnumerator ShowGold(int goldUp, CollectGold collectGold)
    {
        Singleton<GoldInapp>.Instance.UpdateGold(goldUp, collectGold);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// After 1.5 seconds it reloads the active skin of all ten ships from PlayerPrefs, hides the
    /// floating ads, and leaves to the Event scene (clearing the try-now bomb state) or to the
    /// Upgrade scene.
    /// </summary>
    private IEnumerator EndTrial()
    {
        yield return new WaitForSeconds(1.5f);
        countMove = 1;
        ItemManager.indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive" + 1, 0);
        ItemManager.indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive" + 2, 0);
        ItemManager.indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive" + 3, 0);
        ItemManager.indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive" + 4, 0);
        ItemManager.indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive" + 5, 0);
        ItemManager.indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive" + 6, 0);
        ItemManager.indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive" + 7, 0);
        ItemManager.indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive" + 8, 0);
        ItemManager.indexSkinSpaceship9 = PlayerPrefs.GetInt("SkinActive" + 9, 0);
        ItemManager.indexSkinSpaceship10 = PlayerPrefs.GetInt("SkinActive" + 10, 0);
        CrossAdsManager.Instance.HideFloatAds();
        if (ItemManager.isTryNowEvent)
        {
            Singleton<WaitScene>.Instance.LoadScene("Event");
            ItemManager.typeActiveBomb = 0;
            ItemManager.activeBoom = false;
            ItemManager.isTryNowEvent = false;
        }
        else
        {
            Singleton<WaitScene>.Instance.LoadScene("Upgrade");
        }
    }

    /// <summary>
    /// Shows the gold gain popup after a 0.1 second delay.
    /// </summary>
    private IEnumerator GoldUp(int gold)
    {
        yield return new WaitForSeconds(0.1f);
        Singleton<GoldInapp>.Instance.ShowGoldUp(gold);
    }

    /// <summary>
    /// Recursive sum 1 + 2 + … + n; for example, 4 gives 10. Zero or a negative n gives 0. Each
    /// step adds a stack frame, so the depth grows with n.
    /// </summary>
    private int GetSumDown(int n)
    {
        if (n <= 0)
        {
            return 0;
        }
        return GetSumDown(n - 1) + n;
    }

    /// <summary>
    /// Formats timebonus as two-digit minutes and seconds (125 becomes "02:05"), runs the result
    /// check with the current wave, and sends the wave and the time only when HackChecker.isHacker
    /// is false. checkUpdate is set true on both paths. It also raises the all-time and
    /// current-tournament best waves in PlayerPrefs.
    /// </summary>
    private void SendEndGameTournament()
    {
        string timeSufix = ((Singleton<TimeController>.Instance.timebonus / 60 >= 10) ? (Singleton<TimeController>.Instance.timebonus / 60 + "") : ('0' + "" + (Singleton<TimeController>.Instance.timebonus / 60).ToString()))
            + ":" + ((Singleton<TimeController>.Instance.timebonus % 60 >= 10) ? (Singleton<TimeController>.Instance.timebonus % 60 + "") : ('0' + "" + (Singleton<TimeController>.Instance.timebonus % 60).ToString()));
        
        HackChecker.instance.CheckTournamentResult(LevelManager.Instance.GetWave());

        if (!HackChecker.isHacker)
        {
            TSingleton<TournamentHandler>.Instance.SendUserMatchInfo(LevelManager.Instance.GetWave(), timeSufix, delegate
            {
                TSingleton<TournamentHandler>.Instance.checkUpdate = true;
            });
        }
        else
        {
            TSingleton<TournamentHandler>.Instance.checkUpdate = true;
        }
        if (LevelManager.Instance.GetWave() > PlayerPrefs.GetInt("HighWaveTournament", 0))
        {
            PlayerPrefs.SetInt("HighWaveTournament", LevelManager.Instance.GetWave());
        }
        if (LevelManager.Instance.GetWave() > PlayerPrefs.GetInt("HighWaveCurrentTournament", 0))
        {
            PlayerPrefs.SetInt("HighWaveCurrentTournament", LevelManager.Instance.GetWave());
        }
    }

    /// <summary>
    /// Shows the endless result when the run ends. In a tournament that endEvent has already closed
    /// it does nothing, because the tournament dialog owns the screen. The dialog check makes
    /// repeated calls harmless.
    /// </summary>
    public void ShowEndLess()
    {
        if (isTournament && endEvent)
        {
            return;
        }

        if (!uiGameplayController.dialogEndless.activeInHierarchy)
        {
            Time.timeScale = 1f;
            checkGameOver = true;
            TSingleton<TournamentHandler>.Instance.checkUpdate = false;
            // A tournament sends its result only if the tournament event has not already sent it.
            // A regular run drops its save, pays the endless reward, records the best wave as wave
            // - 1 and counts the play.
            if (isTournament)
            {
                if (!endEvent)
                {
                    SendEndGameTournament();
                }
                uiGameplayController.dialogEndless.SetActive(true);
                uiGameplayController.HideUiObj();
            }
            else
            {
                uiGameplayController.HideUiObj();
                PlayerPrefs.SetInt("SaveGameNew", 0);
                RewardGoldEndless();
                uiGameplayController.dialogEndless.SetActive(true);
                EndlessLevelGenerator.SaveHighestWave(LevelManager.Instance.GetWave() - 1);
                AchivermentManager.timesPlayEndless++;
                Singleton<AchivermentManager>.Instance.UpdateData();
                uiGameplayController.dialogEndless.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The endless reward depends on the current wave and the bosses passed. Only x2Gold changes
    /// it; the Golden subscription multiplier is not applied here. It also feeds the daily task and
    /// analytics.
    /// </summary>
    private void RewardGoldEndless()
    {
        EndGameGoldManager endGameGoldManager = new EndGameGoldManager();
        ArrayList passedBosses = Singleton<EndlessLevelGenerator>.Instance.PassedBosses;
        int wave = LevelManager.Instance.GetWave();
        goldMake = endGameGoldManager.TotalEndlessGoldReward(wave, passedBosses);
        goldBossMake = endGameGoldManager.EndlessGoldBossReward(passedBosses);
        if (PlayerPrefs.GetInt("x2Gold") == 1)
        {
            goldBossMake *= 2;
            goldMake *= 2;
        }
        StartCoroutine(ShowGold(goldMake, CollectGold.Endless));
        DailyTaskManager.UpdateData(0, goldMake, 0, 0);
        Singleton<AnalysticManager>.Instance.EndLess(LevelManager.Instance.GetWave());
    }

    /// <summary>
    /// True only for the first difficulty on the highest unlocked level in plain Campaign mode.
    /// ShowWin and ShowLose use it to decide whether LevelDifficultController counts the result.
    /// </summary>
    public bool IsAffectDiffiult()
    {
        if (difficultLevelCampaign == 0 &&
        levelScene == DecodeData.Get(GAMESTATE.LEVEL, 0) &&
        GetGameMode() == GamePlayMode.Campaign)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Main lose path, mirroring ShowWin. Special mode opens its result dialog. Otherwise, once per
    /// open of the lose dialog, it starts the game-over timer, pays any per-mode partial reward and
    /// shows the lose dialog.
    /// </summary>
    public void ShowLose()
    {
        if (IsAffectDiffiult())
        {
            TSingleton<LevelDifficultController>.Instance.Lose();
        }
        if (ItemManager.isSpecialMode)
        {
            isWinSpecialMode = false;
			if (ItemManager.isSpecialDrone)
			{
				UIGameplay.instance.dialogSpecialDroneResult.SetActive(true);
			}
			else
			{
				UIGameplay.instance.dialogSpecialResult.SetActive(true);
			}
        }
        else if (!UIGameplay.instance.dialogLose.activeInHierarchy)
        {
            goldMake = 0;
            Time.timeScale = 1f;
            checkGameOver = true;
            UIGameplay.instance.HideUiObj();
            if (!bossCampaign)
            {
                if (isEvent)
                {
                    if (!relifeInlevel)
                    {
                        // Event losses pay for completed waves, (wave - 1) times the level
                        // multiplier; wave 4 on event level 5 gives 3 * 2 = 6.
                        goldMake = (LevelManager.Instance.GetWave() - 1) * eventCoinPerWave[levelScene - 1];
                    }
                    else
                    {
                        goldMake = (LevelManager.Instance.GetWave() - 1) * eventCoinPerWave[levelScene - 1] - goldMake;
                    }
                    ItemManager.statusFirstGame = true;
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else if (isBossWorld)
                {
                    ItemManager.statusFirstGame = true;
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else if (isClanBoss)
                {
                    ItemManager.statusFirstGame = true;
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else
                {
                    // On a boss level the boss progress is recorded when the run reached wave 10
                    // (or wave 9 on level 4) and the saved boss level is lower.
                    if (levelScene % 4 == 0 && (LevelManager.Instance.GetWave() == 10 || (LevelManager.Instance.GetWave() == 9 && levelScene == 4)) && ItemManager.lvBoss < levelScene)
                    {
                        DecodeData.Set(GAMESTATE.LEVEL_BOSS, levelScene);
                        Singleton<ItemManager>.Instance.UpdateValueBoss();
                    }
                    ItemManager.powerUp = false;
                    ItemManager.superPower = false;
                    ItemManager.life = false;
                    ItemManager.startShip = 0;
                    if (levelScene == 0)
                    {
                        StartCoroutine(EndTrial());
                        ItemManager.startShip = 0;
                        return;
                    }
                    else
                    {
                        EndGameGoldManager endGameGoldManager = new EndGameGoldManager();
                        // Partial campaign pay is (wave - 1) times the per-wave value at the
                        // current difficulty, doubled under x2Gold; wave 6 at 50 gold per wave
                        // gives 250.
                        int goldPerWave = endGameGoldManager.LevelToGoldReward(levelScene, difficultLevelCampaign, 100);
                        int loseGold = (LevelManager.Instance.GetWave() - 1) * goldPerWave;
                        if (PlayerPrefs.GetInt("x2Gold") == 1)
                        {
                            loseGold *= 2;
                        }
                        if (!relifeInlevel)
                        {
                            StartCoroutine(ShowGold(loseGold, CollectGold.Campaign));
                        }
                        else
                        {
                            StartCoroutine(ShowGold(loseGold - goldMake, CollectGold.Campaign));
                        }
                        goldMake = loseGold;
                        if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
                        {
                            goldMake = (int)((float)goldMake * 1.2f);
                        }
                        DailyTaskManager.UpdateData(goldMake, 0, 0, 0);
                        int wave = LevelManager.Instance.GetWave();
                        Singleton<AnalysticManager>.Instance.LoseCamPaign((LevelCaimpaign)difficultLevelCampaign, levelScene, wave);
                        // Counts a failed attempt only while the player is stuck on this level.
                        // ShowWin reads the total on the first win.
                        int stuckLevel = PlayerPrefs.GetInt("LevelStuck", 1);
                        if (stuckLevel == levelScene)
                        {
                            PlayerPrefs.SetInt("TotalTurn", PlayerPrefs.GetInt("TotalTurn", 0) + 1);
                        }
                        GAMESTATE.lastLoseLevel = levelScene;
                    }
                }
            }
            uiGameplayController.fxLose.SetActive(true);
            UIGameplay.instance.dialogLose.SetActive(true);
        }
    }

    /// <summary>
    /// Runs once per life because of checkDelay. It pauses the bullet timer and decides between
    /// Save Me and the purchase popups. The revive limit is 2, 3 from VIP 5 and 4 from VIP 12, plus
    /// one in a campaign while a boss is active; VIP 6 with a boss therefore allows 4.
    /// </summary>
    private void GameOver()
    {
        if (!checkDelay)
        {
            Time.timeScale = 1f;
            UbhTimer.Instance.Pause();
            int maxRevives = 0;
            // countSave goes up before the comparison below. That way the Nth death is still
            // offered Save Me while countSave <= maxRevives, and the death after that falls through to
            // the purchase popups.
            countSave++;
            if (ItemManager.vip >= 12)
            {
                maxRevives = 4;
            }
            else if (ItemManager.vip >= 5)
            {
                maxRevives = 3;
            }
            else
            {
                maxRevives = 2;
            }
            if (isCampaign && Singleton<NameBossView>.Instance.levelBossNow != 0)
            {
                maxRevives++;
            }
            // Level 0, boss world and clan boss never offer Save Me. Endless runs fall back to
            // popup 2 and other modes to popup 0.
            if (countSave <= maxRevives && levelScene != 0 && !isBossWorld && !isClanBoss)
            {
                // On the last allowed revive during a campaign boss, the boss level is recorded
                // and isShowReviveBoss is set once, so this marking happens only one time.
                if (!uiGameplayController.isShowReviveBoss && isCampaign && Singleton<NameBossView>.Instance.levelBossNow != 0 && countSave == maxRevives)
                {
                    dieByBossCampaign = Singleton<NameBossView>.Instance.levelBossNow;
                    Debug.Log("dieByBossCampaign:" + dieByBossCampaign);
                    uiGameplayController.isShowReviveBoss = true;
                }
                UIGameplay.instance.ShowSaveMe();
            }
            else if (endless)
            {
                // Returns before the pause button is hidden and before checkDelay is set, so the
                // tournament end dialog stays the only screen shown.
                if (isTournament && showEndTournament)
                {
                    return;
                }
                UIGameplay.instance.ShowInappPopup(2);
            }
            else
            {
                UIGameplay.instance.ShowInappPopup(0);
            }
            UIGameplay.instance.btnPause.gameObject.SetActive(false);
            checkDelay = true;
        }
    }

    /// <summary>
    /// Grants one crystal when CheckDropCrystal passes, skipping the tutorial and level 0. It
    /// raises the per-mode counter that CheckDropCrystal compares with its cap, and rolls
    /// percentDrop again so the next drop attempt gets a fresh chance.
    /// </summary>
    public void DropCrystal()
    {
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            return;
        }
        if (levelScene == 0)
        {
            return;
        }
        if (CheckDropCrystal())
        {
            Singleton<DropCrystalView>.Instance.Show();
            Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.BossDrop);
            if (bossCampaign)
            {
                // The boss campaign key joins the boss difficulty and the level, for example
                // "CrystalDrop" + 2 + 8 = "CrystalDrop28".
                PlayerPrefs.SetInt(
                    "CrystalDrop"
                    + difficultLevelBoss
                    + ""
                    + levelScene
                    , PlayerPrefs.GetInt(
                        "CrystalDrop"
                        + difficultLevelBoss
                        + ""
                        + levelScene
                        , 0)
                    + 1);
            }
            else if (multiPlayer)
            {
                // In two-player PvP the level part of the key is (wave / 5) * 4 in integer math;
                // wave 10 gives 8.
                PlayerPrefs.SetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + "" + (LevelManager.Instance.GetWave() / 5) * 4, PlayerPrefs.GetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + "" + (LevelManager.Instance.GetWave() / 5) * 4, 0) + 1);
            }
            else if (endless)
            {
                PlayerPrefs.SetInt("CrystalDrop1" + LevelManager.idBossEndless, PlayerPrefs.GetInt("CrystalDrop1" + LevelManager.idBossEndless, 0) + 1);
            }
            else if (fourPvP)
            {
                PlayerPrefs.SetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + "" + Singleton<NameBossView>.Instance.levelBossNow * 4, PlayerPrefs.GetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + "" + Singleton<NameBossView>.Instance.levelBossNow * 4, 0) + 1);
            }
            else
            {
                PlayerPrefs.SetInt("CrystalDrop" + (difficultLevelCampaign + 1) + "" + levelScene, PlayerPrefs.GetInt("CrystalDrop" + (difficultLevelCampaign + 1) + "" + levelScene, 0) + 1);
            }
        }
        percentDrop = Random.Range(0, 100);
    }

    /// <summary>
    /// Decides whether a crystal may drop. Each mode has a chance threshold against percentDrop and
    /// a per-key cap from SyncDataUtil.maxValueCr; PvP and endless modes also require the boss to
    /// be within the unlocked level. Clan boss never drops.
    /// </summary>
    public bool CheckDropCrystal()
    {
        if (isClanBoss)
        {
            return false;
        }
        float ratioCr = 1;
        // With the crystal subscription active and NewCrystalSub still 0, the boss campaign
        // thresholds grow by half: 20 becomes 30, 30 becomes 45 and 40 becomes 60.
        if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1 && DecodeData.Get("NewCrystalSub",0) == 0)
        {
            ratioCr = 1.5f;
        }
        if (bossCampaign)
        {
            if (difficultLevelBoss == 1 && (float)percentDrop >= 20f * ratioCr)
            {
                return false;
            }
            if(difficultLevelBoss == 2 && (float)percentDrop >= 30f * ratioCr)
            {
                return false;
            }
            if (difficultLevelBoss == 3 && (float)percentDrop >= 40f * ratioCr)
            {
                return false;
            }
            // The cap is read only for levels divisible by 4, with index levelScene / 4 - 1
            // checked against the array length; level 8 reads index 1.
            if (levelScene / 4 - 1 < SyncDataUtil.maxValueCr.Length && levelScene % 4 == 0 &&
                PlayerPrefs.GetInt("CrystalDrop" + difficultLevelBoss + "" + levelScene, 0) >= SyncDataUtil.maxValueCr[levelScene / 4 - 1]
                )
            {
                return false;
            }
            return true;
        }
        if (multiPlayer)
        {
            if (Singleton<NameBossView>.Instance.typeBossNow == 1 && percentDrop >= 20)
            {
                return false;
            }
            if (Singleton<NameBossView>.Instance.typeBossNow == 2 && percentDrop >= 30)
            {
                return false;
            }
            if (Singleton<NameBossView>.Instance.typeBossNow == 3 && percentDrop >= 40)
            {
                return false;
            }
            // Cap index is wave / 5 - 1, matching the key's (wave / 5) * 4; wave 10 uses index 1.
            int capIndex = LevelManager.Instance.GetWave() / 5 - 1;
            if (PlayerPrefs.GetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + "" +
                (LevelManager.Instance.GetWave() / 5) * 4, 0) >= SyncDataUtil.maxValueCr[capIndex])
            {
                return false;
            }
            if (Singleton<NameBossView>.Instance.typeBossNow > DecodeData.Get(GAMESTATE.LEVEL, 0))
            {
                return false;
            }
            return true;
        }
        if (endless)
        {
            int capIndex;
            if (difficultLevelCampaign == 1 && percentDrop >= 30)
            {
                return false;
            }
            // Remaps the endless boss id to a cap index. id / 4 - 1 gives the raw index; 18 to 29
            // shift down by one and 17 moves to 29. So id 72 reads index 29, id 76 reads 17, and
            // id 124 keeps 30. An index outside the array blocks the drop.
            capIndex = LevelManager.idBossEndless / 4 - 1;
            if (capIndex > 17 && capIndex < 30)
            {
                capIndex--;
            }
            else if (capIndex == 17)
            {
                capIndex = 29;
            }
            if (SyncDataUtil.maxValueCr.Length > capIndex && capIndex >= 0)
            {
                if (PlayerPrefs.GetInt("CrystalDrop1" + LevelManager.idBossEndless, 0) >= SyncDataUtil.maxValueCr[capIndex])
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            if (DecodeData.Get(GAMESTATE.LEVEL, 0) < LevelManager.idBossEndless)
            {
                return false;
            }
            return true;
        }
        if (fourPvP)
        {
            if (Singleton<NameBossView>.Instance.typeBossNow == 1 && percentDrop >= 20)
            {
                return false;
            }
            if (Singleton<NameBossView>.Instance.typeBossNow == 2 && percentDrop >= 30)
            {
                return false;
            }
            if (Singleton<NameBossView>.Instance.typeBossNow == 3 && percentDrop >= 40)
            {
                return false;
            }
            // Cap index is levelBossNow - 1, matching the key's levelBossNow * 4.
            int capIndex = Singleton<NameBossView>.Instance.levelBossNow - 1;
            if (PlayerPrefs.GetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + "" + Singleton<NameBossView>.Instance.levelBossNow * 4, 0) >= SyncDataUtil.maxValueCr[capIndex])
            {
                return false;
            }
            if (Singleton<NameBossView>.Instance.typeBossNow > DecodeData.Get(GAMESTATE.LEVEL, 0))
            {
                return false;
            }
            return true;
        }

        // Campaign chance is 20%, 30% or 40% for difficulty 0, 1 or 2. Other difficulties skip the
        // chance test and only the cap applies.
        if (difficultLevelCampaign == 0 && percentDrop >= 20)
        {
            return false;
        }
        if (difficultLevelCampaign == 1 && percentDrop >= 30)
        {
            return false;
        }
        if (difficultLevelCampaign == 2 && percentDrop >= 40)
        {
            return false;
        }
        if (levelScene % 4 == 0 && PlayerPrefs.GetInt("CrystalDrop" + (difficultLevelCampaign + 1) + "" + levelScene, 0) >= SyncDataUtil.maxValueCr[levelScene / 4 - 1])
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The first PvP outcome wins; once WinMulti or LoseMulti is set, later calls change nothing.
    /// Update then starts the matching result coroutine.
    /// </summary>
    public void ShowWinMulti()
    {
        if (state == State.WinMulti || state == State.LoseMulti)
        {
            return;
        }
        state = State.WinMulti;
    }

    public void ShowLoseMulti()
    {
        if (state == State.WinMulti || state == State.LoseMulti)
        {
            return;
        }
        state = State.LoseMulti;
    }

    /// <summary>
    /// Same rule for four-player matches: the first of Win4Pvp or Lose4PvP to be set is kept.
    /// </summary>
    public void ShowWin4Multi()
    {
        if (state == State.Win4Pvp || state == State.Lose4PvP)
        {
            return;
        }
        state = State.Win4Pvp;
    }

    public void ShowLose4Multi()
    {
        if (state == State.Win4Pvp || state == State.Lose4PvP)
        {
            return;
        }
        state = State.Lose4PvP;
    }

    /// <summary>
    /// Credits twice the bet, in crystals or gold according to the bet type.
    /// </summary>
    private void UpdateWinGoldOrCrystal(PvPGameConfig config)
    {
        if (config.betType == BetType.Crystal)
        {
            Singleton<GoldInapp>.Instance.UpdateCrystal(2 * config.bet, CollectCrystal.PvP);
        }
        else
        {
            Singleton<GoldInapp>.Instance.UpdateGold(2 * config.bet, CollectGold.PvP);
        }
    }

    /// <summary>
    /// Team matches win the stake once. Otherwise the win is the bet times (maxPlayer - 1), plus
    /// one more bet in a two-player match while an x2 match charge remains. The remote fee percent
    /// is taken from the winnings; for gold it is rounded down to whole hundreds. The stake is
    /// returned on top. For example, bet 500 with 4 players and a 10% fee: winnings 1500, gold fee
    /// 150 → 100, result 1900; in crystals the fee stays 150, giving 1850.
    /// </summary>
    public static int CalculateWinAmount(PvPGameConfig config, bool pvpTeam)
    {
        int winnings = 0;
        if (pvpTeam)
        {
            winnings = config.bet;
        }
        else
        {
            winnings = config.bet * (config.maxPlayer - 1);
            if (config.maxPlayer == 2 && Singleton<ItemManager>.Instance.GetPVPMatchX2() > 0)
            {
                winnings += config.bet;
            }
        }
        int feePercent = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.pvp_play_fee);
        int fee = 0;
        if (config.betType == BetType.Crystal)
        {
            fee = feePercent * winnings / 100;
        }
        else
        {
            fee = feePercent * winnings / 100 / 100 * 100;
        }
        return winnings + config.bet - fee;
    }

    /// <summary>
    /// Sets checkDelay itself, so a direct start is also blocked from running twice. After the
    /// delay it opens the win dialog once. Clan match types pay no bet; crystals are credited at
    /// once and gold through GoldUp. It then adds rank points, updates the win statistics and sends
    /// them to the peer.
    /// </summary>
    private IEnumerator ShowVictoryPVP2Player(float delay)
    {
        checkDelay = true;
        yield return new WaitForSeconds(delay);
        if (!uiGameplayController.dialogWin.activeInHierarchy)
        {
            uiGameplayController.fxWin.SetActive(true);
            uiGameplayController.dialogWin.SetActive(true);
            int gold = 0;
            PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
            if (config.pvpType != PVPType.PvP1vs1Clan && config.pvpType != PVPType.PVP1vs1ClanTour)
            {
                int winAmount = CalculateWinAmount(config, pvpTeam);
                if (config.betType == BetType.Crystal)
                {
                    Singleton<GoldInapp>.Instance.UpdateCrystal(winAmount, CollectCrystal.PvP);
                }
                else
                {
                    gold += winAmount;
                }
            }
            int pvpPoint = DecodeData.Get(GAMESTATE.PVP_POINT, 0);
            pvpPoint += RoomManager.winPointEnd;
            DecodeData.Set(GAMESTATE.PVP_POINT, pvpPoint);
            DailyTaskManager.UpdateData(0, 0, 0, gold);
            StartCoroutine(GoldUp(gold));
            uiGameplayController.HideUiObj();
            if (player != null)
            {
                player.SetActive(false);
            }
            PlayerPrefs.SetInt("WinMulti2", PlayerPrefs.GetInt("WinMulti2", 0) + 1);
            PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(2);
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
            DailyQuestManager.UpdateData(pvpPoint, TypeDailyQuest.PVP, 21);
            ItemManager.loadSuccess = false;
            ItemManager.peerLoadSuccess = false;
            Singleton<AnalysticManager>.Instance.WinPVP(TypePvP.PVP2, config.bet);
        }
    }

    /// <summary>
    /// After the delay it uses up one x2 match charge if any remain, shows the lose dialog and
    /// takes losePointEnd from the rank points without going below 0; 30 points losing 50 leaves 0.
    /// It then updates the loss statistics.
    /// </summary>
    private IEnumerator ShowDefeatPVP2Player(float delay)
    {
        checkDelay = true;
        yield return new WaitForSeconds(delay);
        if (!uiGameplayController.dialogLose.activeInHierarchy)
        {
            if (Singleton<ItemManager>.Instance.GetPVPMatchX2() > 0)
            {
                Singleton<ItemManager>.Instance.SetPVPMatchX2(-1);
            }
            uiGameplayController.fxLose.SetActive(true);
            uiGameplayController.dialogLose.SetActive(true);
            int pvpPoint = DecodeData.Get(GAMESTATE.PVP_POINT, 0);
            pvpPoint -= RoomManager.losePointEnd;
            if (pvpPoint < 0)
            {
                pvpPoint = 0;
            }
            DecodeData.Set(GAMESTATE.PVP_POINT, pvpPoint);
            uiGameplayController.HideUiObj();
            ItemManager.loadSuccess = false;
            ItemManager.peerLoadSuccess = false;
            PlayerPrefs.SetInt("LoseMulti2", PlayerPrefs.GetInt("LoseMulti2", 0) + 1);
            PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(2);
            Singleton<AnalysticManager>.Instance.LosePVP(TypePvP.PVP2, TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
        }
    }

    /// <summary>
    /// Also sets Lose4PvP, so a direct start leaves the state consistent with Update. It subtracts
    /// losePointEnd from the rank points, floored at 0, and updates the four-player loss
    /// statistics.
    /// </summary>
    private IEnumerator ShowDefeatPvP4Player(float delay)
    {
        checkDelay = true;
        state = State.Lose4PvP;
        yield return new WaitForSeconds(delay);
        uiGameplayController.fxLose.SetActive(true);
        uiGameplayController.dialogLose.SetActive(true);
        int gold = 10 * (LevelManager.Instance.GetWave() - 1) + 3 * GetSumDown(LevelManager.Instance.GetWave() - 1);
        if (ItemManager.vip > 3)
        {
            gold += 100 * (LevelManager.Instance.GetWave() / 5);
        }
        else
        {
            gold += 20 * (LevelManager.Instance.GetWave() / 5);
        }
        if (gold < 0)
        {
            gold = 0;
        }
        int rankpoint = DecodeData.Get(GAMESTATE.PVP_POINT, 0);
        rankpoint -= RoomManager.losePointEnd;
        if (rankpoint < 0)
        {
            rankpoint = 0;
        }
        DecodeData.Set(GAMESTATE.PVP_POINT, rankpoint);
        uiGameplayController.HideUiObj();
        ItemManager.loadSuccess = false;
        PlayerPrefs.SetInt("LoseMulti4", PlayerPrefs.GetInt("LoseMulti4", 0) + 1);
        PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(4);
        Singleton<AnalysticManager>.Instance.LosePVP(TypePvP.PVP4, TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
    }

    /// <summary>
    /// Sets Win4Pvp itself, waits, then shows the win dialog and pays CalculateWinAmount, either in
    /// crystals or in gold clamped at 0 and shown through GoldUp. It adds winPointEnd rank points
    /// and reports them to the daily quest before saving them.
    /// </summary>
    private IEnumerator ShowVictoryPVP4Player(float delay)
    {
        checkDelay = true;
        state = State.Win4Pvp;
        yield return new WaitForSeconds(delay);
        uiGameplayController.fxWin.SetActive(true);
        uiGameplayController.dialogWin.SetActive(true);
        int gold = 0;
        PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
        int winAmount = CalculateWinAmount(config, pvpTeam);
		if (config.betType == BetType.Crystal)
		{
            Singleton<GoldInapp>.Instance.UpdateCrystal(winAmount, CollectCrystal.PvP);
        }
		else
		{
            gold += winAmount;
            if (gold < 0)
            {
                gold = 0;
            }
            StartCoroutine(GoldUp(gold));
            DailyTaskManager.UpdateData(0, 0, 0, gold);
        }
        int rankpoint = DecodeData.Get(GAMESTATE.PVP_POINT, 0);
        rankpoint += RoomManager.winPointEnd;
        DailyQuestManager.UpdateData(rankpoint, TypeDailyQuest.PVP, 21);
        DecodeData.Set(GAMESTATE.PVP_POINT, rankpoint);
        uiGameplayController.HideUiObj();
        ItemManager.loadSuccess = false;
        PlayerPrefs.SetInt("WinMulti4", PlayerPrefs.GetInt("WinMulti4", 0) + 1);
        PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(4);
        Singleton<AnalysticManager>.Instance.WinPVP(TypePvP.PVP4, TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
    }

    /// <summary>
    /// Empty hook; a derived manager overrides it to handle chat registration.
    /// </summary>
    public virtual void RegisterGoChat()
    {
    }

    /// <summary>
    /// Empty hook; a derived manager overrides it to handle replay registration.
    /// </summary>
    public virtual void RegisterReplay()
    {
    }

    /// <summary>
    /// Empty hook for sending a short chat code; the base class ignores the call.
    /// </summary>
    public virtual void SendShortChat(int chatCode)
    {
    }

    /// <summary>
    /// Invoke finds the method by its string name, so renaming AllowDropMini makes this call do
    /// nothing, without a compile error.
    /// </summary>
    public void ReCheckDropMini()
    {
        Invoke("AllowDropMini", 2f);
    }

    private void AllowDropMini()
    {
        isDropMini = false;
    }
}
