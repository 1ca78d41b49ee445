/*
 * Checks the boss campaign page of the Home scene, and the colours MGDebug gives each developer's
 * log lines. Most tests write a returning player's save data and PlayerPrefs first, then StartGame
 * boots the game through LoadStart until Home is active. BuildPage then builds the page by hand,
 * wiring every field before switching it on. The tests call click handlers and arrow buttons
 * directly, let Engine.Tick or RunFor advance time, and read back the page's texts, locks and
 * stars and the active scene. The DebugLog test needs none of this, only a log listener and saved
 * log settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The boss campaign page of Home, and the tester tools.
    /// </summary>
    public class BossCampaignTests : Fresh
    {
        /// <summary>
        /// Set by BuildPage so that the tests can read what the page shows; stars and crystals are
        /// the same arrays handed to the page.
        /// </summary>
        OnlyBossTypeManager page;
        GameObject[] stars;
        Text[] crystals;
        UIRewardBoss chest;
        DialogConfirm dialog;

        [Fact]
        public void CampaignShowsTheLastBossMetWithItsStarsAndDropsAndLaunchesItsFight()
        {
            // Boss 8 is the last boss met, so the page opens on the second view (lvBoss 8) and
            // shows "2". The expected counts below put CrystalDrop18 in the first slot and
            // CrystalDrop38 in the third; the second slot reads 0.
            MetBosses(8);
            PlayerPrefs.SetInt("StarBoss8", 2);
            PlayerPrefs.SetInt("CrystalDrop18", 1);
            PlayerPrefs.SetInt("CrystalDrop38", 2);
            // The save data is written before StartGame, so it is already in place while the game
            // boots.
            StartGame();
            BuildPage();
            Engine.Tick();

            Assert.Equal("2", page.txtLevelBoss.text);
            Assert.True(page.bossListView[1].gameObject.activeSelf);
            Assert.False(page.bossListView[1].objLock.activeSelf);
            // Two saved stars light the first two of the three star objects, and the chest shows
            // the same 2 out of 3.
            Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(stars, s => s.activeSelf));
            Assert.Equal(new[] { "1/2", "0/2", "2/2" }, System.Array.ConvertAll(crystals, t => t.text));
            Assert.True(chest.objReward.activeSelf);
            Assert.Equal("2/3", chest.txtStars.text);

            // Medium is difficulty 2, and boss 8 has been met, so the click loads LoadingBoss with
            // level 8 and difficulty 2 in the campaign play mode.
            page.HandleEventManagerOnClickMedium();
            Engine.Tick();

            Assert.Equal("LoadingBoss", SceneManager.GetActiveScene().name);
            Assert.Equal(8, GameManager.levelScene);
            Assert.Equal(2, GameManager.difficultLevelBoss);
            Assert.Equal(GamePlayMode.BossCampaign, ItemManager.PlayMode);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EachDifficultyAsksForItsOwnProgressAndABossNotMetIsLocked()
        {
            // With one star on boss 8, hard is refused: the message popup opens instead of a scene
            // load.
            MetBosses(8);
            PlayerPrefs.SetInt("StarBoss8", 1);
            StartGame();
            BuildPage();
            Engine.Tick();

            page.HandleEventManagerOnClickHard();
            Assert.True(dialog.gameObject.activeSelf);
            dialog.ClickClose();

            // Next moves to boss 12, which lies past the last boss met (8). The page shows it
            // locked, hides the second view and the next arrow because this is the last page, and
            // its chest starts at 0/3.
            page.next.onClick.Invoke();
            Engine.RunFor(1f);
            Assert.Equal("3", page.txtLevelBoss.text);
            Assert.True(page.bossListView[2].objLock.activeSelf);
            Assert.False(page.bossListView[1].gameObject.activeSelf);
            Assert.False(page.next.gameObject.activeSelf);
            Assert.Equal("0/3", chest.txtStars.text);
            // On the locked boss, easy and medium both open the popup, and the scene stays Home.
            page.HandleEventManagerOnClickEasy();
            Assert.True(dialog.gameObject.activeSelf);
            dialog.ClickClose();
            page.HandleEventManagerOnClickMedium();
            Assert.True(dialog.gameObject.activeSelf);
            dialog.ClickClose();
            Engine.Tick();
            Assert.Equal("Home", SceneManager.GetActiveScene().name);

            // Back on boss 8, one star is enough for medium, so the click loads without the popup.
            page.back.onClick.Invoke();
            Engine.RunFor(1f);
            Assert.Equal("2", page.txtLevelBoss.text);
            page.HandleEventManagerOnClickMedium();
            Engine.Tick();

            Assert.False(dialog.gameObject.activeSelf);
            Assert.Equal("LoadingBoss", SceneManager.GetActiveScene().name);
            Assert.Equal(2, GameManager.difficultLevelBoss);
        }

        [Fact]
        public void DecliningAPackOnTheWayBackToTheFirstPageLeavesTheArrowsWorking()
        {
            // Only boss 4 has been met, so the page opens on the first view. bundleStartBoss is
            // set to {2}, and the third view slot is emptied.
            MetBosses(4);
            StartGame();
            BuildPage();
            MGLoadBundle.bundleStartBoss = new[] { 2 };
            page.bossListView[2] = null;
            Engine.Tick();
            // Next still reaches the second page, even though boss 8 has not been met.
            page.next.onClick.Invoke();
            Engine.RunFor(1f);
            Assert.Equal("2", page.txtLevelBoss.text);

            // The next pack cannot be had, so the page falls back to the first boss.
            page.next.onClick.Invoke();
            Engine.RunFor(1f);
            Assert.Equal("1", page.txtLevelBoss.text);
            Assert.Empty(Engine.Errors);
            // After the fallback the arrows still work: next moves from the first page to the
            // second again.
            page.next.onClick.Invoke();
            Engine.RunFor(1f);
            Assert.Equal("2", page.txtLevelBoss.text);
        }

        [Fact]
        public void DebugLogColoursEachDeveloperAndHonoursTheSavedSettings()
        {
            // Collects each logged message so that the colours can be checked in call order.
            System.Collections.Generic.List<string> logs = new System.Collections.Generic.List<string>();
            LogCallback listen = (message, trace, type) => logs.Add(message);
            // Dung gets a saved colour and Tan is switched off; settingsLoaded is cleared so that
            // these saved values take effect.
            PlayerPrefs.SetString("LogColor_Dung", "123456");
            PlayerPrefs.SetInt("LogEnabled_Tan", 0);
            MGDebug.settingsLoaded = false;
            Application.logMessageReceived += listen;
            try
            {
                MGDebug.Log(DevId.Truong, "a");
                MGDebug.Log(DevId.Syvaza, "b");
                MGDebug.Log(DevId.Dung, "c");
                MGDebug.Log(DevId.Tan, "d");
                MGDebug.Log(DevId.NONE, "e");

                // Truong and Syvaza keep their built-in colours, Dung's saved 123456 replaces his,
                // Tan's message is dropped, and NONE logs in CCCCCC.
                Assert.Equal(new[] { "<color=#FF004F>a</color>", "<color=#FFAE00>b</color>", "<color=#123456>c</color>",
                    "<color=#CCCCCC>e</color>" }, logs);
                // The saved hex is read one byte per channel: 0x12, 0x34 and 0x56 become 18/255,
                // 52/255 and 86/255.
                Assert.Equal(new Color(0x12 / 255f, 0x34 / 255f, 0x56 / 255f), MGDebug.logColors[DevId.Dung]);
            }
            finally
            {
                // The listener is removed even when an assertion fails, so it does not go on
                // collecting other tests' logs.
                Application.logMessageReceived -= listen;
                MGDebug.LoadSettings(true);
            }
        }

        /// <summary>
        /// A player who has played before and met the bosses up to this level.
        /// </summary>
        static void MetBosses(int level)
        {
            // Marks the player as having played before, with the boss level reached set to level.
            DecodeData.Set("FirsTimeConvertData", 1);
            DecodeData.Set(GAMESTATE.LEVEL_BOSS, level);
        }

        void StartGame()
        {
            // Three frames are enough for LoadStart to reach Home, which the assert checks.
            new GameObject("LoadStart").AddComponent<LoadStart>();
            Engine.RunFrames(3);
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// The boss campaign page as Home holds it: three boss pages (4, 8, 12) with locks, stars,
        /// crystal counts, the chest, the arrows, the quest badge and the message popup.
        /// </summary>
        void BuildPage()
        {
            GameObject root = new GameObject("BossMode");
            // The root stays inactive while its fields are wired, so the page and its views only
            // start once every reference is set.
            root.SetActive(false);
            GameObject choose = Child(root, "ChooseLevel");
            choose.AddComponent<UIChooseLevel>().questObject = Child(choose, "Quest");
            choose.GetComponent<UIChooseLevel>().questObject.SetActive(false);

            page = root.AddComponent<OnlyBossTypeManager>();
            page.txtLevelBoss = Child(root, "LevelBoss").AddComponent<Text>();
            page.next = Child(root, "Next").AddComponent<Button>();
            page.back = Child(root, "Back").AddComponent<Button>();
            page.bossListView = new CheckBoss[3];
            for (int i = 0; i < 3; i++)
            {
                page.bossListView[i] = Child(root, "Boss" + (i + 1)).AddComponent<CheckBoss>();
                // The views hold bosses 4, 8 and 12, and the page number shown is the view index
                // plus one, so boss 8 reads "2".
                page.bossListView[i].lvBoss = 4 * (i + 1);
                page.bossListView[i].objLock = Child(page.bossListView[i].gameObject, "Lock");
            }
            stars = new GameObject[3];
            crystals = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                stars[i] = Child(root, "Star" + i);
                crystals[i] = Child(root, "Crystal" + i).AddComponent<Text>();
            }
            page.stars = stars;
            page.txtCurrentCrystal = crystals;
            chest = Child(root, "Chest").AddComponent<UIRewardBoss>();
            chest.objReward = Child(chest.gameObject, "Reward");
            chest.txtStars = Child(chest.gameObject, "Stars").AddComponent<Text>();
            chest.btnClaim = Child(chest.gameObject, "Claim").AddComponent<Button>();
            page.uiRewardBoss = chest;

            // The popup is a separate inactive root; the tests read its activeSelf to tell whether
            // a click was refused.
            GameObject popup = new GameObject("DialogConfirm");
            popup.SetActive(false);
            dialog = popup.AddComponent<DialogConfirm>();
            dialog.txtMessage = Child(popup, "Message").AddComponent<Text>();
            dialog.txtOk = Child(popup, "OkText").AddComponent<Text>();
            dialog.btnOk = Child(popup, "Ok").AddComponent<Button>();
            dialog.btnClose = Child(popup, "Close").AddComponent<Button>();
            root.SetActive(true);
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            // New objects sit at the origin, so keeping the world position while reparenting
            // changes nothing here.
            go.transform.SetParent(parent.transform);
            return go;
        }
    }
}
