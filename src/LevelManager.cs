/*
 * Loads the wave prefabs for the current play mode and then feeds them to the game one at a time.
 * Awake starts PreloadLevel, which builds wave asset names for the mode and passes each one to
 * HandleLoadLevel. _HandleLoadLevel instantiates the wave and appends one entry to both
 * levelWaveObjs and spawnEnemys, so both lists stay aligned with waveIndex. After a two-second
 * delay IDelayLoadDone marks the preload done and calls OnLoadDone, whose Show methods assign the
 * current wave. Update then starts the assigned wave and advances waveIndex once that wave is
 * gone. In endless, tournament and PvP modes it also loads the next batch of waves when the loaded
 * ones run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : SingletonGame<LevelManager>
{
    /// <summary>
    /// Number of waves in the run. The campaign, event and tutorial loaders read it as already set,
    /// while endless and PvP set it to their level count plus one and tournament sets it to 1000.
    /// SpawnNextWave ends the run when waveIndex reaches it.
    /// </summary>
    public int waveLength;    
    public int level;
    public bool endless;
    public int timeInWave;
    /// <summary>
    /// Accumulates frame time for the once-per-second PvP wave timer in Update.
    /// </summary>
    private float second;
    /// <summary>
    /// Level numbers as strings, one per wave, for event and special drone modes; event mode passes
    /// entries to int.Parse, so they must be numeric there.
    /// </summary>
    public string[] levelEvent;
    /// <summary>
    /// Level of the boss wave most recently shown in endless mode.
    /// </summary>
    public static int idBossEndless;

    /// <summary>
    /// True from StartSpawnNextWave until SpawnNextWave advances waveIndex. It keeps Update from
    /// starting the same wave twice, and it keeps SpawnNextWave from advancing before a wave has
    /// been started.
    /// </summary>
    bool nextWaveSpawed = false;
    int waveNum = 0;

    /// <summary>
    /// One-based number of the current wave (waveIndex + 1), set when a wave is shown and returned
    /// by GetWave. Campaign and event code compare it with waveLength to detect the last wave.
    /// </summary>
    int coutWave;
    /// <summary>
    /// Zero-based index into levelWaveObjs and spawnEnemys of the wave being shown or played.
    /// </summary>
    int waveIndex = 0;
    /// <summary>
    /// End of the window of waves requested so far by CalculateNextLoadParameter. It may run past
    /// the real number of levels, and zero means no windowed preload has run.
    /// </summary>
    int lastLoadedIndex;

    /// <summary>
    /// Parallel to levelWaveObjs: the spawner of each wave, or null for waves whose enemies sit
    /// directly in the prefab and for padding slots.
    /// </summary>
    List<BaseSpawner> spawnEnemys = new List<BaseSpawner>();
    List<GameObject> levelWaveObjs = new List<GameObject>();
    /// <summary>
    /// Set by the Show methods once a wave is assigned; until then Update does nothing beyond the
    /// PvP timer.
    /// </summary>
    bool enableStartingFirstWave = false;
    GameObject assignedWaveObj;
    /// <summary>
    /// Makes StartEndless and StartLastEndless preload only once.
    /// </summary>
    bool endlessModePreloaded = false;
    GameObject wave;

    float startGamePlayeing;

    GamePlayMode mPlayMode;
    bool isEndlessLevelCreated = false;
    TourLevelInfo mTourLevelInfo;

    /// <summary>
    /// Number of waves each windowed preload requests.
    /// </summary>
    int TOURNAMENT_PRELOAD_DURATION = 20;
    int PVP_PRELOAD_DURATION = 20;   
    int ENDLESS_PRELOAD_DURATION = 20;
    /// <summary>
    /// False while a preload runs and true once IDelayLoadDone finishes its delay; Update and the
    /// PvP wave display wait for it.
    /// </summary>
    bool preloadCompleted = false;

    /// <summary>
    /// Every later mode branch uses the mode read here once.
    /// </summary>
    private void Awake()
    {        
        mPlayMode = GameManager.Instance.GetGameMode();
        StartCoroutine(PreloadLevel(mPlayMode, 0, OnLoadDone));
    }

    /// <summary>
    /// Runs after the first preload of each mode, and in PvP after every later batch as well.
    /// Tutorial campaigns get no wave assigned here. Endless passes false so the milestone check is
    /// skipped at the start of a run.
    /// </summary>
    void OnLoadDone()
    {        
        GameContext.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
        if (mPlayMode == GamePlayMode.Event) {
            ShowEventWave();
        } else if (mPlayMode == GamePlayMode.Campaign || mPlayMode == GamePlayMode.BossCampaign) {
            if(!GameContext.Instance.isTutorial)
            {
                ShowAllCampainWave();
            }            
        } else if (mPlayMode == GamePlayMode.Endless) {
            ShowEndlessModeWave(false);
        } else if (mPlayMode == GamePlayMode.PVP) {
            PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.LoadGamePlayCompleted, null);
        } else if (mPlayMode == GamePlayMode.Tournament) {
            ShowTournamentWave();
        }
        startGamePlayeing = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Generates the endless level list on the first call only, then loads the next window of up to
    /// ENDLESS_PRELOAD_DURATION waves from it. When resuming from a save, both lists are padded
    /// with nulls up to the saved wave index so list positions still match waveIndex. For example,
    /// a saved index of 5 makes the window start at 5, and waves 5 to 24 land at positions 5 to 24
    /// when at least 25 exist.
    /// </summary>
    void PreloadEndlessLevel(GamePlayMode gameMode, bool fromLastSave = false, System.Action loadCompletedCallback = null)
    {        
        ArrayList endlessLevels;
        preloadCompleted = false;
        int endlessStage = EndlessLevelGenerator.GetSaveMileStone - 1;
        if (!isEndlessLevelCreated) {
            isEndlessLevelCreated = true;
            EndlessLevelGenerator.Instance.GenerateLevel(endlessStage, fromLastSave);            
            waveIndex = EndlessLevelGenerator.Instance.WaveIndex;
            if (fromLastSave) {
                lastLoadedIndex = EndlessLevelGenerator.Instance.WaveIndex;
                for (int i = 0; i < lastLoadedIndex; i++) {
                    levelWaveObjs.Add(null);
                    spawnEnemys.Add(null);
                }
            }
        }
        endlessLevels = EndlessLevelGenerator.Instance.levels;
        waveLength = endlessLevels.Count + 1;

        int startIndex = 0;
        int endIndex = 0;
        CalculateNextLoadParameter(ENDLESS_PRELOAD_DURATION, endlessLevels.Count, ref startIndex, ref endIndex);       
        for (int i = startIndex; i < endIndex; i++) {
            EndlessWave endlessWave = (EndlessWave)endlessLevels[i];
            HandleLoadLevel(endlessWave.LevelName, endlessWave.IsBossWave);
        }
        // Loading finishes through IDelayLoadDone, so preloadCompleted stays false for two seconds
        // after this returns.
        StartCoroutine(IDelayLoadDone(2f, loadCompletedCallback));
    }

    /// <summary>
    /// Dispatches on the mode to the loader that builds wave names. Endless loads nothing here and
    /// skips the load-done step, because its waves are loaded when StartEndless or StartLastEndless
    /// calls PreloadEndlessLevel. Tournament initialises and generates its level list from the
    /// current CP range on every call, then loads the next window.
    /// </summary>
    IEnumerator PreloadLevel(GamePlayMode gameMode, float delayShowLoading, System.Action loadCompletedCallback = null)
    {        
        bool callLoadDone = true;
        preloadCompleted = false;
        yield return new WaitForSeconds(delayShowLoading);

        switch (gameMode) {
            case GamePlayMode.Campaign:
                if (ItemManager.isSpecialMode) {
                    if (ItemManager.isSpecialDrone) {
                        PreloadSpecialDrone();
                    } else {
                        PreloadSpecialCampainLevel();
                    }
                } else if (GameContext.Instance.isTutorial) {
                    PreloadTutorialLevel();
                } else {
                    PreloadCampainLevel();
                }
                break;

            case GamePlayMode.Endless:
                endless = true;
                callLoadDone = false;
                break;

            case GamePlayMode.Tournament:
                endless = true;
                CPRange range = RoomManager.CalcCPRange();
                TournamentLevelGenerator.Instance.Init(range);                
                TournamentLevelGenerator.Instance.GenerateLevel();
                PreloadTournament(TOURNAMENT_PRELOAD_DURATION);
                break;

            case GamePlayMode.PVP:
                endless = true;
                PreloadPVPLevel(PVP_PRELOAD_DURATION);
                break;

            case GamePlayMode.BossCampaign:
                PreloadBossCampain();
                break;

            case GamePlayMode.Event:
                PreloadEventLevel();
                break;
        }        
        if (callLoadDone) {                        
            StartCoroutine(IDelayLoadDone(2f, loadCompletedCallback));
        }        
    }

    /// <summary>
    /// Hides the loading screen, marks the preload complete and then runs the optional callback, in
    /// that order, so the callback already sees preloadCompleted set.
    /// </summary>
    IEnumerator IDelayLoadDone(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);
        WaveDisplay.Instance.HideLoading();
        preloadCompleted = true;
        if(callback != null)
        {
            callback();
        }       
    }

    
    /// <summary>
    /// Loads a single boss wave, and only under all four conditions; otherwise nothing is loaded.
    /// For example, level 8 at difficulty 1 gives DataBossCampaign/LevelBoss8-2.
    /// </summary>
    void PreloadBossCampain()
    {
        if (coutWave == (waveLength) && level % 4 == 0 && GameManager.difficultLevelCampaign != 0 && level != 72)
        {
            string fullName = "DataBossCampaign/LevelBoss" + level + "-" + (GameManager.difficultLevelCampaign + 1);
            HandleLoadLevel(fullName, true);            
        }
    }

    /// <summary>
    /// Loads one wave per levelEvent entry up to waveLength. Every wave except the last is named
    /// Level plus the entry, and the last is a boss wave whose suffix depends on the entry's range.
    /// For example, a last entry of 48 gives DataBossCampaign/LevelBoss48-3, 120 gives -1 and 20
    /// gives -2.
    /// </summary>
    void PreloadEventLevel()
    {        
        Debug.Log("Load Event");
        for (int i = 1; i <= waveLength; i++)
        {
            string levelPaths = "Level" + levelEvent[i - 1];
            bool isBossLevel = false;
            if (i == (waveLength))
            {
                isBossLevel = true;
                if (int.Parse(levelEvent[i - 1]) <= 72 && int.Parse(levelEvent[i - 1]) >= 40)
                {
                    levelPaths = "DataBossCampaign/LevelBoss" + levelEvent[i - 1] + "-3";
                }
                else if (int.Parse(levelEvent[i - 1]) >= 100)
                {
                    levelPaths = "DataBossCampaign/LevelBoss" + levelEvent[i - 1] + "-1";
                }
                else
                {
                    levelPaths = "DataBossCampaign/LevelBoss" + levelEvent[i - 1] + "-2";
                }
            }
            Debug.Log(levelPaths);
            HandleLoadLevel(levelPaths, isBossLevel);
        }
    }

    /// <summary>
    /// Loads waveLength ordinary waves named from levelEvent, and none of them is treated as a boss
    /// wave.
    /// </summary>
    void PreloadSpecialDrone()
    {        
        for (int i = 1; i <= waveLength; i++) {
            string levelPaths = "Level" + levelEvent[i - 1];
            bool isBossLevel = false;        
            Debug.Log(levelPaths);
            HandleLoadLevel(levelPaths, isBossLevel);            
        }
    }

    /// <summary>
    /// Loads waveLength ordinary waves, counted from one in the asset name.
    /// </summary>
    void PreloadSpecialCampainLevel()
    {
        for (int i = 1; i <= waveLength; i++) {
            string fullName = "LevelSpecial" + level + "-" + i;
            HandleLoadLevel(fullName, false);            
        }
    }

    /// <summary>
    /// Waves are numbered from one. For example, level 8 with waveLength 5 loads Level8-1 to
    /// Level8-4, and because 8 is a multiple of four, it loads a boss wave named from the campaign
    /// difficulty plus one in fifth place.
    /// </summary>
    void PreloadCampainLevel()
    {
        for (int i = 1; i <= waveLength; i++)
        {
            bool isBossLevel = (i == waveLength && level % 4 == 0);
            string fullName = "Level" + level + "-" + i;
            if (isBossLevel)
            {
                fullName = "DataBossCampaign/LevelBoss" + level + "-" + (GameManager.difficultLevelCampaign + 1);
            }
            HandleLoadLevel(fullName, isBossLevel);            
        }
    }

    /// <summary>
    /// The last tutorial wave is a boss whose asset path comes from the remote config value: zero
    /// picks the TutorialBoss1 folder and any other value picks the shared path.
    /// </summary>
    void PreloadTutorialLevel()
    {
        for (int i = 1; i <= waveLength; i++)
        {
            bool isBossLevel = false;
            string levelPaths = "LevelTutorial-" + i;
            if (i == waveLength)
            {
                isBossLevel = true;
                int bossTutorialConfig = FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.tutorial_boss_config);
                if(bossTutorialConfig == 0)
                {
                    levelPaths = "DataBossCampaign/TutorialBoss1/LevelBossTutorial";
                }
                else
                {
                    levelPaths = "DataBossCampaign/LevelBossTutorial";
                }
                Debug.LogError(levelPaths);
            }
            HandleLoadLevel(levelPaths, isBossLevel);
        }
    }

    /// <summary>
    /// Advances the preload window by targetPreload and clamps its end to maxLevelCount. With
    /// lastLoadedIndex 0, a target of 20 and 35 levels, the first call yields 0 to 20 and the
    /// second yields 20 to 35, leaving lastLoadedIndex at 40. With a waveLength of 36, Update's
    /// check of 40 against 36 then stops further preloads.
    /// </summary>
    void CalculateNextLoadParameter(int targetPreload, int maxLevelCount, ref int startIndex, ref int endIndex)
    {        
        startIndex = lastLoadedIndex;
        lastLoadedIndex = startIndex + targetPreload;
        endIndex = Mathf.Min(lastLoadedIndex, maxLevelCount);
    }

    /// <summary>
    /// The clamp uses waveLength of 1000, so each call reads targetPreload entries from the
    /// generator's list, which must hold that many past the window start. A wave counts as a boss
    /// wave when its bossHP is non-zero.
    /// </summary>
    void PreloadTournament(int targetPreload)
    {
        ArrayList tourLevels = TournamentLevelGenerator.Instance.Levels;
        waveLength = 1000;
        
        int startIndex = 0;
        int endIndex = 0;
        CalculateNextLoadParameter(targetPreload, waveLength, ref startIndex, ref endIndex);

        for (int i = startIndex; i < endIndex; i++) {
            TourLevelInfo info = (TourLevelInfo)tourLevels[i];
            HandleLoadLevel(info.levelName, info.bossHP != 0);
        }        
    } 

    /// <summary>
    /// Each entry supplies its own asset path, and its B field is passed as the boss flag.
    /// </summary>
    void PreloadPVPLevel(int targetPreload)
    {
        PvPLevelData[] levels = TSingleton<PvPLevelGenerator>.Instance.Levels;
        waveLength = levels.Length + 1;

        int startIndex = 0;
        int endIndex = 0;
        CalculateNextLoadParameter(targetPreload, levels.Length, ref startIndex, ref endIndex);

        for(int i = startIndex; i < endIndex; i++)
        {
            PvPLevelData data = levels[i];
            HandleLoadLevel(data.ToLevelNamePath(), data.B);
        }
    }    

    /// <summary>
    /// Does nothing once a win or lose state is reached. Otherwise it first runs the PvP timer.
    /// After the first wave is assigned and the preload is done, it either starts the assigned
    /// wave, or, when no wave object is left, loads the next window or advances to the next wave.
    /// </summary>
    void Update()
    {
        if (GameManager.state == GameManager.State.Win ||
        GameManager.state == GameManager.State.Lose ||
        GameManager.state == GameManager.State.WinMulti ||
        GameManager.state == GameManager.State.LoseMulti ||
        GameManager.state == GameManager.State.Win4Pvp ||
        GameManager.state == GameManager.State.Lose4PvP) {
            return;
        }

        if (mPlayMode == GamePlayMode.PVP && PvPGameManager.playerData.life > 0) {
            // Counts whole seconds in the current wave while the player has lives, and sends the
            // updated time to the PvP flow on each tick.
            second += Time.deltaTime;
            if (second >= 1f) {
                second = 0f;
                timeInWave += 1;
                PvPGameManager.playerData.waveTime = timeInWave;
                PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
            }
        }

        if(!enableStartingFirstWave || !preloadCompleted) {
            return;
        }        

        // Unity's overloaded equality reports a destroyed object as null, so the else branch also
        // runs once the current wave object has been destroyed.
        if (assignedWaveObj != null)
        {
            if (!nextWaveSpawed)
            {
                StartSpawnNextWave();
            }           
        }
        else
        { 
            // Loads the next window when play reaches the end of the loaded waves. lastLoadedIndex
            // stays zero without windowed loading, so only endless, tournament and PvP get here.
            // PvP passes OnLoadDone again so the flow is told the new batch is ready.
            if (lastLoadedIndex != 0 && waveIndex == lastLoadedIndex && preloadCompleted &&  lastLoadedIndex < waveLength) {
                if (mPlayMode == GamePlayMode.Endless) {
                    PreloadEndlessLevel(mPlayMode, false, null);
                } else if (mPlayMode == GamePlayMode.PVP) {
                    StartCoroutine(PreloadLevel(mPlayMode, 0, OnLoadDone));
                } else {
                    StartCoroutine(PreloadLevel(mPlayMode, 0, null));
                }
            } else {
                SpawnNextWave();
            }
        }
    }

    /// <summary>
    /// Update calls this every frame while no wave object is assigned, but clearing nextWaveSpawed
    /// makes it act only once per started wave. Reaching waveLength ends the run: PvP reports
    /// reaching the target first, and other modes move the game to WaitWin. Otherwise the next wave
    /// is shown after one second.
    /// </summary>
    void SpawnNextWave()
    {   
        if (nextWaveSpawed)
        {
            waveIndex++;

            nextWaveSpawed = false;
           
                if (waveIndex == (waveLength))
                {
                    if (mPlayMode == GamePlayMode.PVP) {
                        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.WinOnReachTargetFirst, null);
                    } else {
                        GameManager.state = GameManager.State.WaitWin;
                    }                    
                }
                else
                {
                    StartCoroutine(IDelayShowWave(1f));
                }            
            
        }
    }

    /// <summary>
    /// Computes the bonus index for the current level and waveIndex, shows the wave banner and
    /// marks the wave as started; the wave itself is activated two seconds later.
    /// </summary>
    void StartSpawnNextWave()
    {
        //inscrease war reward power & super      
        ItemManager.spawBonusIndex = LevelDifficultController.Instance.GetEnemyNumberToAddPowerOrSuper(level, waveIndex, 17);       

        if (EnemyAttackDesign.instance != null)
        {
            EnemyAttackDesign.instance.SetInfoNextWave();
        }
        WaveDisplay.Instance.ShowWave(endless, waveIndex, waveLength);
        nextWaveSpawed = true;        
        StartCoroutine(IDelaySpawnNextWave(2f));
    }

    /// <summary>
    /// Waves with a spawner start through it. Waves without one have their direct children
    /// reactivated, undoing the deactivation done in _HandleLoadLevel.
    /// </summary>
    IEnumerator IDelaySpawnNextWave(float delay)
    {
        yield return new WaitForSeconds(delay);
        assignedWaveObj.SetActive(true);
        BaseSpawner spawnEnemy = spawnEnemys[waveIndex];
        if (spawnEnemy != null) {
            spawnEnemy.gameObject.SetActive(true);
            spawnEnemy.StartSpawn();
        } else {
            Transform root = assignedWaveObj.transform;
            root.gameObject.SetActive(true);
            for (int i = 0; i < root.childCount; i++) {
                root.GetChild(i).gameObject.SetActive(true);
            }
        }
        yield return null;
    }

    /// <summary>
    /// The endless branch covers endless, tournament and PvP, since PreloadLevel sets endless for
    /// all three.
    /// </summary>
    IEnumerator IDelayShowWave(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (endless) {
            ShowEndlessWave();
        } else if (mPlayMode == GamePlayMode.Event) {
            ShowEventWave();
        } else { 
            ShowAllCampainWave();
        }        
    }

    /// <summary>
    /// CheckChangeBackgroundMusic updates coutWave before the boss check reads it, so the boss name
    /// appears when the last wave of a multiple-of-four level is shown. Each shown wave also counts
    /// toward the campaign wave achievement.
    /// </summary>
    public void ShowAllCampainWave()
    {
        CheckChangeBackgroundMusic();
        if (GameContext.Instance.isTutorial)
        {
            ShowTutorialWave();
            return;
        }

        if (coutWave == (waveLength) && level % 4 == 0)
        {
            NameBossView.Instance.Show((level / 4), GameManager.difficultLevelCampaign + 1);
        }
        assignedWaveObj = levelWaveObjs[waveIndex];
        enableStartingFirstWave = true;

        //AchivermentManager
        AchivermentManager.timesPassWaveCampaign += 1;
        AchivermentManager.Instance.UpdateData();
    }

    /// <summary>
    /// If waveIndex is past the loaded waves, the bounds check leaves assignedWaveObj unchanged.
    /// </summary>
    void ShowTutorialWave()
    {
        if (coutWave == (waveLength))
        {
            NameBossView.Instance.Show((level / 4), GameManager.difficultLevelCampaign + 1);
        }
        if (waveIndex < levelWaveObjs.Count)
        {
            assignedWaveObj = levelWaveObjs[waveIndex]; 
        }
        
        enableStartingFirstWave = true;
    }

    /// <summary>
    /// On the last wave, the boss name view uses that entry's level divided by four, with variant 2
    /// for levels 40 to 72 and 3 otherwise.
    /// </summary>
    void ShowEventWave()
    {
        CheckChangeBackgroundMusic();
        if (coutWave == (waveLength))
        {
            if (int.Parse(levelEvent[waveIndex]) <= 72 && int.Parse(levelEvent[waveIndex]) >= 40)
                NameBossView.Instance.Show((int.Parse(levelEvent[waveIndex]) / 4), 2);
            else
                NameBossView.Instance.Show((int.Parse(levelEvent[waveIndex]) / 4), 3);
        }
        assignedWaveObj = levelWaveObjs[waveIndex];
        enableStartingFirstWave = true;
    }


    /// <summary>
    /// PvP waves wait for the preload to complete by retrying every tenth of a second.
    /// </summary>
    public void ShowEndlessWave()
    {
        switch (mPlayMode) {
            case GamePlayMode.Endless:
                ShowEndlessModeWave();
                break;
            case GamePlayMode.Tournament:
                ShowTournamentWave();
                break;
            case GamePlayMode.PVP:
                if (preloadCompleted) {
                    ShowPvPWave();
                } else {
                    StartCoroutine(IDelayShowWave(0.1f));
                }
                break;
        }
    }

    /// <summary>
    /// With checkWin set, reaching the milestone updates the saved endless state and shows the
    /// stage win instead of another wave. Otherwise the generator's wave at waveIndex is shown, and
    /// a boss wave records its level in idBossEndless.
    /// </summary>
    void ShowEndlessModeWave(bool checkWin = true)
    {
        int endlessStage = EndlessLevelGenerator.GetSaveMileStone - 1;
        if (checkWin && EndlessLevelGenerator.Instance.IsReachMileStone(endlessStage)) {
            PlayerPrefs.SetInt("SaveGameNew", 0);
            EndlessLevelGenerator.SaveMileStone();
            EndlessLevelGenerator.ResetHighestWave();
            EndlessLevelGenerator.ResetWaveIndex();
            EndlessLevelGenerator.Instance.EnableGenerateLevel();
            GameManager.Instance.ShowEndLessStageWin();
        } else {
            EndlessWave wave = EndlessLevelGenerator.Instance.GetNextWave(waveIndex);
            if (wave.IsBossWave) {
                idBossEndless = wave.level;
                NameBossView.Instance.Show((wave.level / 4), 1);
            }            
            assignedWaveObj = levelWaveObjs[waveIndex];
            enableStartingFirstWave = true;
            coutWave = waveIndex + 1;
        }
    }

    void ShowTournamentWave()
    {
        assignedWaveObj = levelWaveObjs[waveIndex];
        enableStartingFirstWave = true;
        coutWave = waveIndex + 1;
    }

    /// <summary>
    /// Applies a PvP HP override to the current wave. A boss variant on the wave root gets the HP,
    /// the bullet speed multiplier when newSpeed is positive, and a reapplied difficulty. Without a
    /// variant, every boss controller in the wave gets the HP, and without those, every Enemy does.
    /// </summary>
    private void ChangePVPBossHP(float newHP, float newSpeed)
    {
        MGBossVariant bossVariant = assignedWaveObj.GetComponent<MGBossVariant>();
        if(bossVariant != null)
        {
            bossVariant.maxHP = newHP;
            if(newSpeed > 0)
            {
                bossVariant.bulletSpeedMult = newSpeed;
            }            
            bossVariant.ApplyDifficult();
        }
        else
        {
            MGBossController[] bossControllers = assignedWaveObj.GetComponentsInChildren<MGBossController>();
            if (null != bossControllers && 1 <= bossControllers.Length)
            {
                for (int i = 0; i < bossControllers.Length; i++)
                {
                    bossControllers[i].hp = newHP;
                }
            }
            else
            {
                Enemy[] bossControllers2 = assignedWaveObj.GetComponentsInChildren<Enemy>();
                if (0 < bossControllers2.Length)
                {
                    for (int i = 0; i < bossControllers2.Length; i++)
                    {
                        bossControllers2[i].hp = newHP;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns without a wave once the player has no lives. While the generator has waves left, it
    /// shows the next one, passes H and S to ChangePVPBossHP when H is non-zero, restarts the wave
    /// timer and publishes the new wave number. Once no waves remain, the player is reported as
    /// reaching the target first.
    /// </summary>
    void ShowPvPWave()
    {
        if(mPlayMode == GamePlayMode.PVP && PvPGameManager.playerData.life <= 0) {
            return;
        }

        if (!TSingleton<PvPLevelGenerator>.Instance.IsLevelEnded())
        {
            PvPLevelData data = TSingleton<PvPLevelGenerator>.Instance.GetNextWave(waveIndex);
            if (data.B)
            {
                if (data.O != 0)
                {
                    NameBossView.Instance.Show(data.O/4, data.W);
                }
                else
                {
                    NameBossView.Instance.Show(data.L / 4, data.W);
                }
            }
            assignedWaveObj = levelWaveObjs[waveIndex];

            if(data.H != 0)
            {
                ChangePVPBossHP(data.H, data.S);
            }
            enableStartingFirstWave = true;
            timeInWave = 0;
            coutWave = waveIndex + 1;
            PvPGameManager.playerData.wave = coutWave;
            PvPGameManager.playerData.waveTime = timeInWave;
            PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
        }
        else
        {
            PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.WinOnReachTargetFirst, null);
        }        
    }

    /// <summary>
    /// Tries Resources first and falls back to an asset bundle. The fallback reads the level number
    /// from the run of digits just before the first "-", so the path must have that shape.
    /// </summary>
    void HandleLoadLevel(string levelPaths, bool isBossLevel)
    {
        GameObject wave = (GameObject)Resources.Load(levelPaths);
        if(wave == null)
        {
            Debug.Log("TRY LOAD IN BUNDLE: " + levelPaths);
            int dashIndex = levelPaths.IndexOf("-");
            int numberStart = dashIndex;
            while (numberStart > 0 && char.IsDigit(levelPaths[numberStart - 1])) numberStart--;
            int level = int.Parse(levelPaths.Substring(numberStart, dashIndex - numberStart));
            // For example, DataBossCampaign/LevelBoss84-2 yields 84, which is above 80, so
            // levelboss84plus is used and the last argument is false; the wave is set up only when
            // the callback runs.
            MGLoadBundle.instance.GetPrefab(level > 80 ? "levelboss84plus" : "levelboss1plus", levelPaths, (prefab) => { _HandleLoadLevel(levelPaths, isBossLevel, prefab); }, level <= 80);
        }
        else
        {
            _HandleLoadLevel(levelPaths, isBossLevel, wave);
        }
    }

    /// <summary>
    /// Instantiates the wave and appends exactly one entry to levelWaveObjs and one to spawnEnemys.
    /// Waves without SpawnEnemy or SpawnRock are built hidden: boss waves hide the first boss
    /// controller's parent or every Enemy, other waves hide each direct child, and then the whole
    /// wave is deactivated. Waves with a spawner stay active and store it, with SpawnEnemy taking
    /// precedence when both exist.
    /// </summary>
    void _HandleLoadLevel(string levelPaths, bool isBossLevel, GameObject prefab)
    {
        GameObject wave = Instantiate(prefab, Vector3.zero, prefab.transform.rotation) as GameObject;
        wave.SetActive(true);
        levelWaveObjs.Add(wave);
        SpawnEnemy spawner = wave.GetComponent<SpawnEnemy>();
        SpawnRock spawnRock = wave.GetComponent<SpawnRock>();

        if (spawner == null && spawnRock == null)
        {
            spawnEnemys.Add(null);
            if (isBossLevel)
            {
                MGBossController[] bossControllers = wave.GetComponentsInChildren<MGBossController>();
                if (null != bossControllers && 1 <= bossControllers.Length)                
                {
                    bossControllers[0].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    Enemy[] enemys = wave.GetComponentsInChildren<Enemy>();
                    if (enemys.Length > 0)
                    {
                        for (int ii = 0; ii < enemys.Length; ii++)
                        {
                            GameObject GOT = enemys[ii].gameObject;
                            GOT.SetActive(true);
                            GOT.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                Transform root = wave.transform;
                for (int i = 0; i < root.childCount; i++) {
                    root.GetChild(i).gameObject.SetActive(false);
                }
            }
            wave.SetActive(false);
        }
        else
        {
            if (spawner != null)
            {
                spawnEnemys.Add(spawner);
            }
            else
            {
                spawnRock.enabled = true;
                spawnEnemys.Add(spawnRock);
            }
        }      
    }

    public int GetWave()
    {
        return coutWave;
    }

    public int GetNumOfWave()
    {
        return waveNum;
    }

    public TourLevelInfo TourLevelInfo
    {
        get {
            return mTourLevelInfo;
        }
    }

    /// <summary>
    /// In endless mode this starts the one-time preload of the generated list, which then calls
    /// OnLoadDone; in other modes it shows the next wave directly.
    /// </summary>
    public void StartEndless()
    {
        if (mPlayMode == GamePlayMode.Endless) {
            if (!endlessModePreloaded) {
                endlessModePreloaded = true;
                PreloadEndlessLevel(mPlayMode, false, OnLoadDone);
            }
        } else {
            ShowEndlessWave();
        }
    }

    /// <summary>
    /// Same as StartEndless, except the endless list is resumed from the last save.
    /// </summary>
    public void StartLastEndless()
    {
        if (mPlayMode == GamePlayMode.Endless) {
            if (!endlessModePreloaded) {
                endlessModePreloaded = true;
                PreloadEndlessLevel(mPlayMode, true, OnLoadDone);
            }
        } else {
            ShowEndlessWave();
        }
    }

    /// <summary>
    /// Also sets coutWave from waveIndex for its callers. Music restarts on waves 11, 21, 31 and so
    /// on: waveIndex 10 gives coutWave 11, and 11 % 10 is 1, while wave 1 itself is excluded.
    /// </summary>
    void CheckChangeBackgroundMusic()
    {
        coutWave = waveIndex + 1;
        if (coutWave != 1 && (coutWave) % 10 == 1)
        {
            UIGameplay.instance.PlayMusicBackground();
        }
    }
}
