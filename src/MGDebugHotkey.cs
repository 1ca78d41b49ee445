/*
 * Drives an in-game debug panel that survives scene loads and exposes a static instance. Start
 * caps the screen resolution outside the editor, fills the boss dropdown and restores saved
 * choices from PlayerPrefs. OnSceneLoaded switches between the menu and game containers and
 * re-arms SetGameSetting, which Update calls every frame but which applies the saved hitbox
 * setting only once per game scene. While a PlayerController exists, Update copies the player's
 * bullet level, gun type, skin, AI and bomb state into the UI. The public handlers wired to those
 * controls write changes back into the player, the boss, the time scale and PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MGDebugHotkey : MonoBehaviour
{
    /// <summary>
    /// Enable Level Selectors & Level Bullet Selector script
    /// </summary>
    public bool enableLevelBull = true;

    public Text txtError;
    public CanvasGroup cgSub;
    public MGBossEdit_BossInfo bossInfo;
    public GameObject prefabBossInfo;
    public Text txtTimeScale;
    public Slider sliderTimeScale;
    public Text txtDeaths;

    public Toggle togglePlayerAI;
    public Toggle toggleEBomb;

    /// <summary>
    /// Entries are shown as they stand in ddBoss and are parsed with int.Parse when a boss level is
    /// chosen, so each must stay a plain integer string.
    /// </summary>
    private string[] bossIds = new string[]
    {
        "401",
        "402",
        "4",
        "8",
        "12",
        "16",
        "20",
        "24",
        "504",
        "508",
        "512",
        "516",
        "520",
        "524",
        "136",
        "160",
        "20181010",
    };

    public Dropdown ddBoss;
    public Dropdown ddBossDif;
    public KeyCode pauseKey = KeyCode.F1;
    public KeyCode slowMotionKey = KeyCode.F2;
    public KeyCode dropBombKey = KeyCode.F4;
    public GameObject fps;

    public Text txtGunType;
    public Slider sliderGunType;

    public Text txtSkinIndex;
    public Slider sliderSkinIndex;

    public Text txtBulletLevel;
    public Slider sliderBulletLevel;

    public Toggle toggleHitBox;

    public GameObject menuContainer;
    public GameObject gameContainer;

    public static MGDebugHotkey instance;

    /// <summary>
    /// Screen height cap in pixels, applied by Start only on non-editor platforms.
    /// </summary>
    private int maxHeight = 1280;

    public CanvasGroup cg;

    /// <summary>
    /// Force frame rate on editor
    /// </summary>
    public int editorFrameRate = 1000;

    /// <summary>
    /// Maximum time scale
    /// </summary>
    public float maxTimeScale = 10f;

    public Toggle tglUseOldBoss;

    /// <summary>
    /// Passed to KillCurrentPhase, and used by DropBomb to deal health minus one instead of a fixed
    /// large hit.
    /// </summary>
    public bool bombTo1HP;

    public InputField txtBossIdOverride;
    /// <summary>
    /// Boss level id parsed from the selected ddBoss option; PlayerPrefs stores the dropdown index
    /// under lvBossToLoad, not this id.
    /// </summary>
    public int lvBossToLoad;

    void Awake()
    {
        // Keeps the panel alive across scene loads; the last instance to wake becomes the static
        // instance.
        DontDestroyOnLoad(gameObject);

        instance = this;
    }

    public void EditBoss()
    {
        // Does nothing when no boss controller is present. The first call instantiates the boss
        // info panel, loading its prefab from Resources if none is assigned, and sorts its canvas
        // one step below this one so the debug panel draws over it; later calls only toggle its
        // visibility.
        if (MGBossController.instance != null)
        {
            if (bossInfo == null)
            {
                if (prefabBossInfo == null)
                {
                    prefabBossInfo = Resources.Load<GameObject>("MG/MGBossInfo");
                }

                bossInfo = Instantiate(prefabBossInfo).GetComponent<MGBossEdit_BossInfo>();
                bossInfo.boss = MGBossController.instance;
                bossInfo.GetComponent<Canvas>().sortingOrder = GetComponent<Canvas>().sortingOrder - 1;
            }
            else if (bossInfo != null)
            {
                bossInfo.gameObject.SetActive(!bossInfo.gameObject.activeSelf);
            }
        }
    }

    IEnumerator DelaySetSettings()
    {
        // WaitForSeconds uses scaled time, so a slowed time scale lengthens this wait. vSyncCount
        // must be 0 for targetFrameRate to take effect.
        yield return new WaitForSeconds(0.1f);
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = editorFrameRate;
    }

    void Start()
    {
        if (isEditor)
        {
            StartCoroutine(DelaySetSettings());
        }
        else
        {
            // Example: a 2560x1440 screen gives aspect 1.7778, and since 1440 exceeds 1280 it
            // switches to fullscreen 2276x1280 with the same aspect; screens at or below the cap
            // are left alone.
            Resolution resolution = Screen.currentResolution;
            float aspect = (float) resolution.width / (float) Screen.currentResolution.height;

            if (Screen.currentResolution.height > maxHeight)
            {
                Screen.SetResolution(Mathf.RoundToInt(aspect * maxHeight), maxHeight, true);
            }
        }

        SceneManager.sceneLoaded += OnSceneLoaded;

        ddBoss.ClearOptions();
        ddBoss.AddOptions(new List<string>(bossIds));

        // The saved value is a dropdown index; the boss id is re-read from the option text at that
        // index.
        if (PlayerPrefs.HasKey("lvBossToLoad"))
        {
            ddBoss.value = PlayerPrefs.GetInt("lvBossToLoad");
            lvBossToLoad = int.Parse(ddBoss.options[ddBoss.value].text);
        }
            
        if (PlayerPrefs.HasKey("customBossToLoad"))
        {
            txtBossIdOverride.text = PlayerPrefs.GetString("customBossToLoad");
        }
    }

    void OnApplicationPause(bool pause)
    {

    }

    bool isGameSettingSet;
    bool isGameScene;

    public void SetGameSetting()
    {
        // Runs at most once per game scene: OnSceneLoaded clears isGameSettingSet when a game
        // scene loads, and this sets it again.
        if (!isGameScene || isGameSettingSet)
        {
            return;
        }

        isGameSettingSet = true;

        // GetInt returns 0 for a missing key, so with nothing saved the toggle starts off and the
        // player cannot die.
        toggleHitBox.isOn = PlayerPrefs.GetInt("enableHitBox") > 0;
        PlayerController.Instance.GetComponent<Player>().canDie = toggleHitBox.isOn;

        UpdateSliderTimeScale();

        if (!enableLevelBull)
        {
            return;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "Buffer")
        {
            fps.SetActive(true);
        }

        // This branch shows the game container and clears isGameSettingSet and the death text, so
        // the next Update reapplies the saved settings.
        if (scene.name.In("Level", "EndLess", "MultiPlayerGame", "GameTournament", "BossWorldPlay", 
            "4PlayerGame", "LevelEvent", "BossCampaign", "ClanBossPlay", "4PlayerTeamGame", "MultiClanTour"))
        {
            menuContainer.SetActive(false);
            gameContainer.SetActive(true);
            isGameScene = true;
            isGameSettingSet = false;
            txtDeaths.text = string.Empty;

        }
        else
        {
            // The menu container is shown only through this branch; otherwise it keeps its current
            // state, while the game container is hidden.
            if (scene.name.In("Home", "DebugHome")) {
                menuContainer.SetActive(true);
            }

            gameContainer.SetActive(false);
            isGameScene = false;
        }
    }

    public static bool isEditor
    {
        get
        {
            // Only the Windows and macOS editors count; any other platform, including a Linux
            // editor, takes the player path in Start.
            return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
        }
    }

    void Update()
    {
        SetGameSetting();

        // Bullet level and gun type are stored zero-based and shown one-based, so levelBull 0
        // appears as 1.
        if (PlayerController.Instance != null)
        {
            var lvBull = PlayerController.Instance.levelBull + 1;
            txtBulletLevel.text = (lvBull).ToString();
            sliderBulletLevel.Set(lvBull);

            var gunType = PlayerController.Instance.typeBull + 1;
            txtGunType.text = (gunType).ToString();
            sliderGunType.Set(gunType);

            var skinIndex = GetShipSkin();
            txtSkinIndex.text = (skinIndex).ToString();
            
            // The skin slider is written only when it differs; GetShipSkin returns -1 for ship
            // types outside 0 to 9.
            if (sliderSkinIndex.value != skinIndex)
            {
                sliderSkinIndex.Set(skinIndex);
            }

            UpdateSkinLimit();
            UpdateSliderTimeScale();

            togglePlayerAI.Set(playerAI != null && playerAI.enabled);
            toggleEBomb.Set(PlayerController.Instance.hasEBomb);
        }
    }

    /// <summary>
    /// Sets the highest selectable skin for the current ship type. Types 0 to 2 and 6 allow 3, type
    /// 9 allows 1, and the other listed types allow 2; any other type keeps the previous maximum.
    /// </summary>
    void UpdateSkinLimit()
    {
        switch (PlayerController.Instance.typeBull)
        {
            case 0:
            case 1:
            case 2:
                sliderSkinIndex.maxValue = 3;
                break;
            case 3:
            case 4:
            case 5:
            case 7:
            case 8:
                sliderSkinIndex.maxValue = 2;
                break;
            case 6:
                sliderSkinIndex.maxValue = 3;
                break;
            case 9:
                sliderSkinIndex.maxValue = 1;
                break;
        }
    }

    /// <summary>
    /// Inverse of OnSetTimeScale: time scales 0 to 1 fill the lower half of the slider linearly,
    /// and 1 to maxTimeScale fill the upper half. With maxValue 10 and maxTimeScale 10, a scale of
    /// 5.5 gives 5 + 5 * 4.5 / 9 = 7.5, and the label reads 550%.
    /// </summary>
    public void UpdateSliderTimeScale()
    {
        if (Time.timeScale <= 1f)
        {
            sliderTimeScale.Set(Time.timeScale * (sliderTimeScale.maxValue / 2f));
        }
        else
        {
            sliderTimeScale.Set(0.5f * sliderTimeScale.maxValue + 0.5f * sliderTimeScale.maxValue * (Time.timeScale - 1f) / (maxTimeScale - 1f));
        }

        txtTimeScale.text = Mathf.CeilToInt(Time.timeScale * 100f).ToString() + "%";
    }

    /// <summary>
    /// The index parameter is not used; the current dropdown value is read instead and stored as an
    /// index for Start to restore.
    /// </summary>
    public void OnEditDD(int index)
    {
        lvBossToLoad = int.Parse(ddBoss.options[ddBoss.value].text);
        PlayerPrefs.SetInt("lvBossToLoad", ddBoss.value);
    }

    public void SetPause()
    {
        Debug.Break();
    }

    public void KillBoss()
    {
        // Acts only while the game state is Playing, and targets the first boss controller that
        // FindObjectOfType returns.
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        MGBossController boss = FindObjectOfType<MGBossController>();
        if (boss != null)
        {
            boss.KillCurrentPhase(bombTo1HP);
        }
    }

    public void SetHitbox(bool isOn)
    {
        // Changes made outside the Playing state are neither applied nor saved. Turning the toggle
        // off makes the player unable to die, and the saved value lets SetGameSetting restore the
        // choice in the next game scene.
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.GetComponent<Player>().canDie = isOn;
        }

        PlayerPrefs.SetInt("enableHitBox", !isOn ? 0 : 1);
    }

    public void DropBomb()
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        Debug.Log("Bomb");
        
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);
        UIGameplay.instance.mCamera.ShakeCamera();
        // Ordinary targets take either 999999 damage or their health minus one rounded down; for
        // example, health 50.5 takes 49 and is left at 1.5.
        Enemy[] enemies = FindObjectsOfType<Enemy>();
        Stone[] stones = FindObjectsOfType<Stone>();
        foreach (Enemy enemy in enemies)
        {
            if (enemy.boss == false)
            {
                enemy.TakeDame(bombTo1HP ? Mathf.FloorToInt(enemy.health - 1f) : 999999);
            }
            else
            {
                // Boss enemies that carry an MGBaseModule are handled through the MGBossController
                // on the same object and are skipped when it has none; boss enemies without a
                // module take direct damage.
                var module = enemy.GetComponent<MGBaseModule>();
                if (module != null)
                {
                    MGBossController boss = enemy.GetComponent<MGBossController>();
                    if (boss != null)
                    {
                        boss.KillCurrentPhase(bombTo1HP);
                    }
                }
                else
                {
                    enemy.TakeDame(bombTo1HP ? Mathf.FloorToInt(enemy.health - 1f) : 999999);
                }
            }
        }

        foreach (Stone stone in stones)
        {
            stone.TakeDame(bombTo1HP ? Mathf.FloorToInt(stone.hp - 1f) : 999999);
        }
    }

    public void Shield()
    {
        // ItemManager.isInvi doubles as the guard, so a second call during an active shield is
        // ignored until StartInvi clears it.
        if (GameManager.state != GameManager.State.Playing || ItemManager.isInvi)
        {
            return;
        }

        Debug.Log("Shield");
        
        Singleton<ItemInGamePlay>.Instance.objShied.SetActive(true);
        ItemManager.isInvi = true;
        StartCoroutine(StartInvi());
    }

    IEnumerator StartInvi()
    {
        // The 10 seconds are scaled time, so the shield lasts 20 real seconds at 50% time scale.
        float invisibleTime = 10f;
        yield return new WaitForSeconds(invisibleTime);
        ItemManager.isInvi = false;
        Singleton<ItemInGamePlay>.Instance.objShied.SetActive(false);
    }

    public void ShowDebug(bool isOn)
    {
        // When hidden, the panel only fades to alpha 0, and cgSub stops blocking raycasts so
        // clicks pass through to the game.
        cg.alpha = !isOn ? 0 : 0.7f;
        cgSub.blocksRaycasts = isOn;
    }

    public void LoadBossLevel()
    {
        // Difficulty is the zero-based dropdown index plus one. The loading-scene path is used
        // only when a WaitScene with loading content exists; otherwise BossCampaign is loaded
        // directly.
        lvBossToLoad = int.Parse(ddBoss.options[ddBoss.value].text);
        GameManager.levelScene = lvBossToLoad;
        GameManager.difficultLevelBoss = ddBossDif.value + 1;

        if (Singleton<WaitScene>.Instance != null && Singleton<WaitScene>.Instance.contentLoading != null)
        {
            Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
        }
        else
        {
            SceneManager.LoadScene("BossCampaign");
        }
    }

    public void ClearAssetBundle()
    {
        MGLoadBundle.ClearCache();
    }

    public void OnSetBulletLevel(float val)
    {
        if (!enableLevelBull)
        {
            return;
        }

        // The slider is one-based while the player's level fields are zero-based, so slider value
        // 3 stores level 2 in both levelBull and levelBulletSave.
        var lv = Mathf.FloorToInt(val);
        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.levelBull = lv - 1;
            PlayerController.Instance.levelBulletSave = lv - 1;
        }

        txtBulletLevel.text = lv.ToString();
    }

    public void OnSetGunType(float val)
    {
        if (!enableLevelBull)
        {
            return;
        }

        // Slider value 4 becomes type 3; SetPlayerBonus then either levels up the current ship or
        // switches to that type.
        var type = Mathf.FloorToInt(val - 1);
        if (PlayerController.Instance != null)
        {
            SetPlayerBonus(type);
        }
    }

    public void OnActivateSuper()
    {
        Player.Instance.SuperPower();
    }

    public void OnSetTimeScale(float val)
    {
        // With maxTimeScale 10, 75% of the slider gives 1 + 0.25 * 2 * 9 = 5.5, and 25% gives 0.5.
        var scale = val / sliderTimeScale.maxValue;

        if (scale <= 0.5f)
        {
            Time.timeScale = scale * 2;
        }
        else
        {
            Time.timeScale = 1 + (scale - 0.5f) * 2 * (maxTimeScale - 1f);
        }

        txtTimeScale.text = Mathf.CeilToInt(Time.timeScale * 100f).ToString() + "%";
    }

    public void SetPlayerBonus(int type)
    {
        if (!enableLevelBull)
        {
            return;
        }

        if (PlayerController.Instance == null)
        {
            return;
        }

        // Type 10, or the ship type already in use, raises the bullet level by one. Any other type
        // except 11 switches ship, and in multiplayer or four-player PvP it publishes the
        // one-based ship id and its skill. Type 11 triggers the super power instead.
        var superItemType = 10;
        if (PlayerController.Instance.typeBull == type || type == superItemType)
        {
            PlayerController.Instance.LevelBullUp(1);
        }
        else if (type != 11)
        {
            PlayerController.Instance.UpdateLevelBull(type);
            Player.Instance.ChangePlayer(type);

            if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
            {
                PvPGameManager.playerData.ownedShip = PlayerController.Instance.typeBull + 1;
                PvPGameManager.playerData.shipSkill = RoomManager.GetSkillSpaceShip(PlayerController.Instance.typeBull);
                TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
            }
        }

        if (type == 11)
        {
            Player.Instance.SuperPower();
        }

        if (SingletonGame<PowerController>.Instance != null)
        {
            SingletonGame<PowerController>.Instance.UpdateText();
        }

        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
        Player.Instance.SpawEffectTakeBonus();

    }

    public void OnSetShipSkin(float val)
    {
        SetShipSkin(Mathf.FloorToInt(val));
    }

    public void SetShipSkin(int index)
    {
        // Each ship type has its own static skin index in ItemManager, and types outside 0 to 9
        // change nothing. Type 6 also refreshes its MGBull7Sub objects. Re-applying the current
        // player type at the end rebuilds the ship with the new skin. Requires
        // PlayerController.Instance.
        var shipType = PlayerController.Instance.typeBull;
        switch (shipType)
        {
            case 0: ItemManager.indexSkinSpaceship1 = index; break;
            case 1: ItemManager.indexSkinSpaceship2 = index; break;
            case 2: ItemManager.indexSkinSpaceship3 = index; break;
            case 3: ItemManager.indexSkinSpaceship4 = index; break;
            case 4: ItemManager.indexSkinSpaceship5 = index; break;
            case 5: ItemManager.indexSkinSpaceship6 = index; break;
            case 6: ItemManager.indexSkinSpaceship7 = index; MGBull7Sub.RefreshAll(); break;
            case 7: ItemManager.indexSkinSpaceship8 = index; break;
            case 8: ItemManager.indexSkinSpaceship9 = index; break;
            case 9: ItemManager.indexSkinSpaceship10 = index; break;
        }

        txtSkinIndex.text = GetShipSkin().ToString();
        Player.Instance.ChangePlayer(Player.Instance.currentPlayerType);
    }

    public int GetShipSkin()
    {
        switch (PlayerController.Instance.typeBull)
        {
            case 0: return ItemManager.indexSkinSpaceship1;
            case 1: return ItemManager.indexSkinSpaceship2;
            case 2: return ItemManager.indexSkinSpaceship3;
            case 3: return ItemManager.indexSkinSpaceship4;
            case 4: return ItemManager.indexSkinSpaceship5;
            case 5: return ItemManager.indexSkinSpaceship6;
            case 6: return ItemManager.indexSkinSpaceship7;
            case 7: return ItemManager.indexSkinSpaceship8;
            case 8: return ItemManager.indexSkinSpaceship9;
            case 9: return ItemManager.indexSkinSpaceship10;
            default: return -1;
        }
    }

    public void OnClickUnloadAB(bool all)
    {
        // Passing true also unloads every object loaded from those bundles.
        AssetBundle.UnloadAllAssetBundles(all);
    }

    MGPlayerAI playerAI;

    /// <summary>
    /// The layer useed only by player AI
    /// </summary>
    public LayerMask playerAILayer;

    /// <summary>
    /// The AI lives on its own root object with a zero-gravity Rigidbody2D and senses through
    /// playerAILayer. It is created in the active scene, so a single-mode scene load destroys it;
    /// playerAI then compares equal to null, and the next enable builds a new one.
    /// </summary>
    public void OnClickToggleAI(bool isOn)
    {
        if (isOn)
        {
            if (playerAI == null)
            {
                var aiObject = new GameObject();
                aiObject.name = "MGPlayerAI";
                aiObject.transform.parent = null;
                aiObject.transform.localPosition = Vector3.zero;
                aiObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
                playerAI = aiObject.AddComponent<MGPlayerAI>();
                playerAI.sensorLayer = playerAILayer;
            }

            playerAI.enabled = true;
        }
        else
        {
            if (playerAI != null)
            {
                playerAI.enabled = false;
            }
        }
    }

    public void OnClickToggleEBomb(bool isOn)
    {
        // Requires PlayerController.Instance; Update copies the flag back into toggleEBomb every
        // frame.
        PlayerController.Instance.hasEBomb = isOn;
    }

    public void OnEndEditCustomBossId(string val)
    {
        // Stores the field text rather than the val argument, and writes PlayerPrefs to disk at
        // once.
        PlayerPrefs.SetString("customBossToLoad", txtBossIdOverride.text);
        PlayerPrefs.Save();
    }
}
