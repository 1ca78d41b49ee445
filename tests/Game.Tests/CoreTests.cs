/*
 * Exercises the game's core start-up and storage against the test engine: booting from the
 * LoadStart scene to Home, the DecodeData store, the migration of old PlayerPrefs keys, the
 * cloud-save round trip, remote config defaults, the pause menu and the tester setup panel. Each
 * test advances frames with Engine.Tick or Engine.RunFor. The helpers build components on inactive
 * GameObjects and wire their references field by field before activation, because nothing else
 * sets those references here. OnScene is subscribed only around a LoadStart load and removed in a
 * finally block, so later scene loads are untouched.
 */
using System;
using System.Threading;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CoreTests : Fresh
    {
        /// <summary>
        /// Creates a GameObject named after the component type unless a name is given, and returns
        /// the component added to it. The object is active, so the component wakes at once.
        /// </summary>
        static T Make<T>(string name = null) where T : Component
        {
            return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
        }

        /// <summary>
        /// The pause tests read the sprite on the button's Image to see which state it shows, so
        /// the button gets an Image on the same object.
        /// </summary>
        static Button MakeButton()
        {
            Button button = Make<Button>();
            button.gameObject.AddComponent<Image>();
            return button;
        }

        /// <summary>
        /// The setup tests pass empty strings here, so every field of the panel starts blank.
        /// </summary>
        static InputField Field(string text)
        {
            InputField field = Make<InputField>();
            field.text = text;
            return field;
        }

        /// <summary>
        /// Seeds an old-format save as plain int keys and boots from LoadStart for one simulated
        /// second. It then checks that the data managers loaded, that the keys moved into the
        /// DecodeData store and that Home became the active scene.
        /// </summary>
        [Fact]
        public void BootFromLoadStartLoadsTheDataMigratesAnOldSaveAndOpensHome()
        {
            // A save of an older version: plain int keys, ship 4 owned with its power.
            PlayerPrefs.SetInt("Gold", 1234);
            PlayerPrefs.SetInt("Level", 12);
            PlayerPrefs.SetInt("SpaceShip4", 1);
            PlayerPrefs.SetInt("PowerUpShip4", 3);
            PlayerPrefs.SetInt("Vip", 1);

            // OnScene gives the LoadStart scene its component while it loads. The finally block
            // removes the handler even if the load throws, so other loads in later tests are not
            // affected.
            SceneManager.sceneContent += OnScene;
            try
            {
                SceneManager.LoadScene("LoadStart");
                Engine.RunFor(1f);
            }
            finally
            {
                SceneManager.sceneContent -= OnScene;
            }

            Assert.Equal("Home", SceneManager.GetActiveScene().name);
            Assert.NotEmpty(LoadDataJson.instance.listDailyQuest);
            Assert.NotEmpty(LoadLevelDesign.instance.listLevel);
            Assert.NotEmpty(WeekyQuestManager.instance.listWeekyQuest);
            Assert.True(ItemManager.Instance != null);

            // CovertData moved the old keys; SwipPrefShip moved ship 4 to ship 5.
            Assert.Equal(1234, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal(12, DecodeData.Get(GAMESTATE.LEVEL));
            // Ship 4's power of 3 also moves, and afterwards it reads from POWER_UP_SHIP + 5.
            Assert.Equal(0, DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(4)));
            Assert.Equal(1, DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(5)));
            Assert.Equal(3, DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 5));
            // ItemManager.Start: the first ships owned, the VIP card granted, the migration flags set.
            Assert.Equal(1, DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(1)));
            Assert.Equal(1, DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME));
            Assert.Equal(1, PlayerPrefs.GetInt("vipUpdate1"));
            Assert.Equal(1, DecodeData.Get("FirsTimeConvertData"));

            // Remote config answers its defaults once its start-up chain has run.
            Assert.True(SpinWait.SpinUntil(() => TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.start_spam_level_inter) == 5, TimeSpan.FromSeconds(5)));
        }

        /// <summary>
        /// Scene-loaded handler for the LoadStart tests. It adds a LoadStart component on a new
        /// GameObject so the boot runs from that component; loads of any other scene are ignored.
        /// </summary>
        static void OnScene(Scene scene)
        {
            if (scene.name == "LoadStart")
            {
                new GameObject("LoadStart").AddComponent<LoadStart>();
            }
        }

        /// <summary>
        /// Checks direct storage in DecodeData and its default for absent keys. It also checks that
        /// SyncDataUtil gathers the store keys and plain prefs set here into a SyncData that
        /// restores them after PlayerPrefs.DeleteAll.
        /// </summary>
        [Fact]
        public void SaveStoreAndCloudSaveDataRoundTrip()
        {
            DecodeData.Set(GAMESTATE.GOLD, 5000);
            Assert.Equal(5000, DecodeData.Get(GAMESTATE.GOLD));
            // The store keeps the number under the same key as a string, so 5000 reads back as the
            // text "5000".
            Assert.Equal("5000", PlayerPrefs.GetString(GAMESTATE.GOLD));
            // A key that was never written returns the given default, here 7.
            Assert.Equal(7, DecodeData.Get("NoSuchKey", 7));

            DecodeData.Set(GAMESTATE.LEVEL, 33);
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(6), 1);
            DecodeData.Set(GAMESTATE.SKIN + 2 + 3, 1);
            // A plain int pref next to the store keys, to show that the sync carries those too.
            PlayerPrefs.SetInt("SkinActive2", 3);
            SyncData data = SyncDataUtil.GetAllPlayerPrefData();

            PlayerPrefs.DeleteAll();
            // Confirms that the wipe cleared the store, so the reads after the restore can only
            // come from the SyncData.
            Assert.Equal(0, DecodeData.Get(GAMESTATE.GOLD));
            SyncDataUtil.SetAllPlayerPrefData(data);

            Assert.Equal(5000, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal(33, DecodeData.Get(GAMESTATE.LEVEL));
            Assert.Equal(1, DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(6)));
            Assert.Equal(1, DecodeData.Get(GAMESTATE.SKIN + 2 + 3));
            Assert.Equal(3, PlayerPrefs.GetInt("SkinActive2"));
            // Restoring the data also sets this flag to 1.
            Assert.Equal(1, DecodeData.Get("FirsTimeSyncData"));
        }

        [Fact]
        public void CovertDataMovesEveryOldKeyToItsStoreKey()
        {
            // Each value is written under its old plain-int key, and after CovertData it reads
            // from the matching store key. TotalCrystal becomes CRYSTAl, PassCampaign3 keeps its
            // suffix 3, Skin101 splits into 10 and 1, SpaceShip10 becomes ship 10's new key and
            // RankPoint becomes PVP_POINT.
            PlayerPrefs.SetInt("TotalCrystal", 40);
            PlayerPrefs.SetInt("PassCampaign3", 2);
            PlayerPrefs.SetInt("MiniShip2", 1);
            PlayerPrefs.SetInt("Skin101", 1);
            PlayerPrefs.SetInt("SpaceShip10", 1);
            PlayerPrefs.SetInt("RankPoint", 250);

            SyncDataUtil.CovertData();

            Assert.Equal(40, DecodeData.Get(GAMESTATE.CRYSTAl));
            Assert.Equal(2, DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + 3));
            Assert.Equal(1, DecodeData.Get(GAMESTATE.MINI_SHIP + 2));
            Assert.Equal(1, DecodeData.Get(GAMESTATE.SKIN + 10 + 1));
            Assert.Equal(1, DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(10)));
            Assert.Equal(250, DecodeData.Get(GAMESTATE.PVP_POINT));
        }

        [Fact]
        public void RemoteConfigAnswersItsDefaultsAndTheSpendRulesFollowThem()
        {
            FBRemoteConfigManager config = TSingleton<FBRemoteConfigManager>.Instance;
            bool fetched = false;
            // Init is given an empty string, 1 and a callback. The test waits up to five seconds
            // for the callback before it checks each typed getter against its default.
            config.Init(string.Empty, 1, () => fetched = true);
            Assert.True(SpinWait.SpinUntil(() => fetched, TimeSpan.FromSeconds(5)));

            Assert.Equal("1000,2000,1", config.GetStringValue(RemoteConfigKey.daily_video_reward));
            Assert.True(config.GetBoolValue(RemoteConfigKey.difficult_affect));
            Assert.Equal(1800, config.GetIntValue(RemoteConfigKey.cycle_check_spam_inter));
            // Compared to three decimal places.
            Assert.Equal(0.1f, config.GetFloatValue(RemoteConfigKey.slow_motion_ratio), 3);
            // A text value read as a number answers 0 rather than throwing.
            Assert.Equal(0, config.GetIntValue(RemoteConfigKey.daily_video_reward));

            // Neither spend check holds on a fresh save. Writing VIP level 2 into the store is
            // enough to make the local check true.
            Assert.False(config.IsSpendUserGroup());
            Assert.False(config.IsLocalSpendUser());
            DecodeData.Set(GAMESTATE.VIP, 2);
            Assert.True(config.IsLocalSpendUser());
        }

        [Fact]
        public void PauseSwitchesSoundMusicAndVibrationAndMenuGoesHome()
        {
            // The pause panel is shown before any music source exists, and one tick lets it
            // settle.
            UIPause pause = MakePause();
            Engine.Tick();
            var musicObject = new GameObject("Music");
            // The music object stays inactive until its SoundFollow is marked as music, so the
            // component wakes with that flag already set. After a tick the clip is playing.
            musicObject.SetActive(false);
            AudioSource musicSource = musicObject.AddComponent<AudioSource>();
            musicSource.clip = new AudioClip();
            musicObject.AddComponent<SoundFollow>().musicNotSound = true;
            musicObject.SetActive(true);
            Engine.Tick();
            Assert.True(musicSource.isPlaying);

            // Turning music off sets the setting to 1 and the stored music pref to 0. The button
            // switches to the disabled sprite and the playing source stops.
            pause.btnMusic.onClick.Invoke();
            Engine.Tick();
            Assert.Equal(1, Context.musicSetting);
            Assert.Equal(0, Singleton<SoundManager>.Instance.GetMusicPref());
            Assert.Same(pause.sprDisable, pause.btnMusic.GetComponent<Image>().sprite);
            Assert.False(musicSource.isPlaying);

            // Two presses bring sound back to 0, and that value is saved under "Sound".
            pause.btnSound.onClick.Invoke();
            Assert.Equal(1, Context.soundSetting);
            pause.btnSound.onClick.Invoke();
            Assert.Equal(0, Context.soundSetting);
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));

            int vibrate = Singleton<ItemManager>.Instance.GetVibrate();
            pause.btnVibrate.onClick.Invoke();
            // Vibration flips between 0 and 1, so from either starting value one press gives 1
            // minus the old value.
            Assert.Equal(1 - vibrate, Singleton<ItemManager>.Instance.GetVibrate());

            // A paused game with a trial ship, as the menu button would find it in the middle of a
            // level.
            Time.timeScale = 0f;
            ItemManager.isPause = true;
            ItemManager.shipTryNow = 4;
            pause.btnMenu.onClick.Invoke();
            Engine.Tick();
            // The menu button undoes the pause: time runs at 1 again, the pause flag clears, the
            // trial ship resets to 0 and Home loads.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(ItemManager.isPause);
            Assert.Equal(0, ItemManager.shipTryNow);
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Builds the pause panel inactive, so its buttons and sprites are assigned before the
        /// component wakes. It adds a disabled GameManager as the current level and a UIRewardAll,
        /// then calls Show.
        /// </summary>
        UIPause MakePause()
        {
            var go = new GameObject("UIPause");
            go.SetActive(false);
            UIPause pause = go.AddComponent<UIPause>();
            pause.btnResume = MakeButton();
            pause.btnMenu = MakeButton();
            pause.btnSound = MakeButton();
            pause.btnMusic = MakeButton();
            pause.btnVibrate = MakeButton();
            pause.sprEnable = new Sprite();
            pause.sprDisable = new Sprite();
            // The level's GameManager, read by the menu button; its level is not played here.
            var level = new GameObject("GameManager");
            level.SetActive(false);
            // Set straight into the static Instance while the object stays inactive.
            GameManager.Instance = level.AddComponent<GameManager>();
            Make<UIRewardAll>();
            pause.Show();
            return pause;
        }

        [Fact]
        public void TesterSetupWritesTheFieldsAndShowsThemBack()
        {
            // Saves values through the tester panel, checks the store, then checks that a new
            // panel shows the saved values back. It also checks that empty fields change nothing
            // and that leaving for Home a second time keeps one of each persistent object.
            MGDebugSetup setup = MakeSetup();
            setup.ifGold.text = "9000";
            setup.ifCrystal.text = "77";
            setup.ifLevelUnlock.text = "8";
            // Gun unlocks are a comma-separated list of ship numbers, and a space after a comma is
            // accepted.
            setup.ifGunUnlocks.text = "1, 4";
            setup.OnSave();

            Assert.Equal(9000, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal(77, DecodeData.Get(GAMESTATE.CRYSTAl));
            Assert.Equal(8, DecodeData.Get(GAMESTATE.LEVEL));
            // Saving level 8 writes three keys, not one: LEVEL, LEVEL_BOSS and the campaign pass
            // for level 8.
            Assert.Equal(2, DecodeData.Get(GAMESTATE.LEVEL_BOSS));
            Assert.Equal(3, DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + 8));
            Assert.Equal(1, DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(4)));
            // Ship 2 was not in the list, so it stays unowned.
            Assert.Equal(0, DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(2)));

            // A second panel reads the store when it wakes. It shows the gun list without spaces
            // and the last output as SAVED.
            MGDebugSetup shown = MakeSetup();
            Assert.Equal("9000", shown.ifGold.text);
            Assert.Equal("77", shown.ifCrystal.text);
            Assert.Equal("8", shown.ifLevelUnlock.text);
            Assert.Equal("1,4", shown.ifGunUnlocks.text);
            Assert.Equal("SAVED", shown.txtOutput.text);

            // Empty fields leave their values alone.
            shown.ifGold.text = string.Empty;
            shown.ifCrystal.text = string.Empty;
            shown.ifLevelUnlock.text = string.Empty;
            shown.ifGunUnlocks.text = string.Empty;
            shown.OnSave();
            Assert.Equal(9000, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal(8, DecodeData.Get(GAMESTATE.LEVEL));
            Assert.Equal(1, DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(4)));

            // Back to the start after the game has started: one of each persistent object, one session.
            SceneManager.sceneContent += OnScene;
            try
            {
                // The panel is built after the boot has reached Home, and LoadNextScene(true) then
                // runs the path again. The checks below need exactly one ItemManager, one
                // WaitScene and a session count of 1.
                SceneManager.LoadScene("LoadStart");
                Engine.RunFor(1f);
                shown = MakeSetup();
                shown.LoadNextScene(true);
                Engine.RunFor(1f);
            }
            finally
            {
                SceneManager.sceneContent -= OnScene;
            }
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<ItemManager>());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<WaitScene>());
            Assert.Equal(1, ItemManager.Instance.GetSessionOnDay());
        }

        /// <summary>
        /// Builds the tester panel inactive and gives each input field an empty InputField and the
        /// other references new objects. It then activates the panel so it wakes with all of them
        /// set.
        /// </summary>
        MGDebugSetup MakeSetup()
        {
            var go = new GameObject("MGDebugSetup");
            go.SetActive(false);
            MGDebugSetup setup = go.AddComponent<MGDebugSetup>();
            setup.ifGold = Field(string.Empty);
            setup.ifCrystal = Field(string.Empty);
            setup.ifLevelUnlock = Field(string.Empty);
            setup.ifBossUnlock = Field(string.Empty);
            setup.ifGunUnlocks = Field(string.Empty);
            setup.ifEndlessWaveStage = Field(string.Empty);
            setup.ifPhotonVersion = Field(string.Empty);
            setup.ifCombatPower = Field(string.Empty);
            setup.ifDrones = Field(string.Empty);
            setup.ifEventLevel = Field(string.Empty);
            setup.ifPiece = Field(string.Empty);
            setup.tServerTest = Make<Toggle>();
            setup.warning = new GameObject("warning");
            setup.txtOutput = Make<Text>();
            setup.objLoading = new GameObject("loading");
            go.SetActive(true);
            return setup;
        }
    }
}
