/*
 * Plays the game's other modes end to end and checks what they pay and save. The modes covered are
 * endless runs to a milestone and to game over, special, skin and drone-mission levels, a laser
 * drone's beam timing, an event level, the tutorial, and the power-item drop that eases a level
 * after a loss. Each test boots, sets up level data (mostly waves and bosses by name, or Campaign
 * for a plain level) and plays the scene. It then asserts on gold, PlayerPrefs and DecodeData
 * values, UI texts and static flags of the game classes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Endless, special, skin, drone and event levels, the tutorial and the difficulty easing.</summary>
    public partial class CampaignTests
    {
        [Fact]
        public void EndlessWavesRunToTheStageMilestoneWhichPaysItsReward()
        {
            Boot();
            EndlessScene();
            // Play answers whether the win dialog opened, so the test fails if the run never
            // reaches it.
            Assert.True(Play(() => ui.dialogWin.activeSelf, 200f));
            Assert.Equal(2, EndlessLevelGenerator.GetSaveMileStone);
            Assert.Equal(10, LevelManager.Instance.GetWave());
            // The passed bosses 4 and 8 are the two boss levels EndlessScene registers,
            // LevelBoss4-1 and LevelBoss8-1.
            Assert.Equal(new System.Collections.ArrayList { 4, 8 }, Singleton<EndlessLevelGenerator>.Instance.PassedBosses);
            // Expected gold is 5000 + 450 + 200 + 400 = 6050; the 5000 is also the gold reward the
            // endless screen shows in the next test.
            Assert.Equal(5000 + 9 * 50 + 200 + 400, DecodeData.Get(GAMESTATE.GOLD, 0));
        }

        [Fact]
        public void AnEndlessRunEndsWhenItsLivesAreGoneAndItsBestWaveIsShownOnTheEndlessScreen()
        {
            Boot();
            DecodeData.Set(GAMESTATE.LEVEL, 5);
            EndlessScene();
            // Wave 3 with its five enemies must be on screen so there is an enemy whose collider
            // can hit the player.
            Assert.True(Play(() => LevelManager.Instance.GetWave() == 3 && Enemies().Length == 5, 60f));
            // Each round waits, hits the player once and waits again; the visible lives and the
            // saved SaveLife must then equal the loop's count, 2 and then 1.
            for (int lives = 2; lives > 0; lives--)
            {
                Engine.RunFor(3.5f);
                // The hit is sent straight to the player's OnTriggerEnter2D with the first enemy's
                // collider rather than waiting for a real collision.
                player.SendMessage("OnTriggerEnter2D", Enemies().First().GetComponent<Collider2D>());
                Engine.RunFor(1.6f);
                Assert.Equal(lives, game.groupLife.lifes.Count(life => life.activeSelf));
                Assert.Equal(lives, PlayerPrefs.GetInt("SaveLife"));
            }
            Engine.RunFor(3.5f);
            // Die takes the last life and brings up the save-me offer whose gold cost is checked
            // next.
            Die();
            Assert.Equal(1000, saveMe.GoldCost);
            // Skipping the offer ends the run: the endless result dialog opens and the best wave
            // stored is 2.
            saveMe.btnSkip.onClick.Invoke();
            Assert.True(ui.dialogEndless.activeSelf);
            Assert.Equal(2, EndlessLevelGenerator.GetHighestWave());
            // The run's 100 gold is both added to the player's gold and recorded in
            // DailyTaskManager.goldEndless.
            Assert.Equal(100, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.Equal(100, DailyTaskManager.goldEndless);

            // LoadScene only sets Engine.pendingSceneLoad, so the scene changes when the next Tick
            // runs.
            SceneManager.LoadScene("EndLessChose");
            Engine.Tick();
            UIEndlessManager endless = Child<UIEndlessManager>("Endless", null, false);
            RollNumber best = Child<RollNumber>("Best", endless.transform);
            // highWave is set while the screen is still inactive, so the values it shows on
            // activation include the best wave.
            best.highWave = true;
            endless.gameObject.SetActive(true);
            Assert.Equal("2", best.mesh.text);
            // 0.2 matches the best wave 2 out of the target 10.
            Assert.Equal(0.2f, endless.progress.fillAmount, 3);
            Assert.Equal("10", endless.targetPoint.text);
            Assert.Equal(Text("msg_stage") + " 1", endless.stateButtonText.text);
            Assert.True(endless.groupReward[(int)EndlessRewardType.Gold].activeSelf);
            Assert.Equal("5,000", endless.rewardQualityTexts[(int)EndlessRewardType.Gold].text);
            Assert.Equal(Text("txt_endless_points") + ": 2", endless.endlessPoint.text);
        }

        [Fact]
        public void ASpecialLevelPlaysItsOwnWavesAndPaysItsRewardInFullOnlyOnTheFirstWin()
        {
            Boot();
            // The popup for special level 2 starts the level; LevelPrefab and Wave then supply the
            // data PlayScene plays.
            UILevelSpecial popup = ABIPlugins.SingletonPopup<UILevelSpecial>.Instance;
            popup.Show(2);
            popup.ClickPlay();
            LevelPrefab("LevelSpecial2", 2);
            Wave("LevelSpecial2-1");
            PlayScene();
            Win();
            UIEndSpecialMode end = ui.dialogSpecialResult.GetComponent<UIEndSpecialMode>();
            Assert.True(game.fxSpecialMode.activeSelf);
            Assert.Equal("3,000", end.txtAward.text);
            Assert.Equal(3000, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.Equal(1, Singleton<ItemManager>.Instance.GetPassLevelSpecial(2));
            Assert.Equal(1, PlayerController.Instance.typeBull);

            // Replaying the same level: the second win pays only 210, so gold rises from 3000 to
            // 3210.
            PlayScene();
            Win();
            Assert.Equal("210", ui.dialogSpecialResult.GetComponent<UIEndSpecialMode>().txtAward.text);
            Assert.Equal(3210, DecodeData.Get(GAMESTATE.GOLD, 0));
        }

        [Fact]
        public void ASkinLevelPaysItsChestAndADroneMissionItsModesRewardAndTickets()
        {
            Boot();
            // The skin level is chosen by setting the static ItemManager fields directly, with no
            // popup.
            ItemManager.isSpecialMode = ItemManager.isSpecialSkin = true;
            ItemManager.levelSpecial = 3;
            ItemManager.indexSkinSpaceship3 = 1;
            LevelPrefab("LevelSpecial3", 3);
            Wave("LevelSpecial3-1");
            PlayScene();
            Win();
            Assert.True(game.fxSpecialSkin.activeSelf);
            Assert.Equal("x1", ui.dialogSpecialResult.GetComponent<UIEndSpecialMode>().txtAward.text);
            Assert.Equal(1, Singleton<ItemManager>.Instance.GetNormalChest());
            Assert.Equal(1, Singleton<ItemManager>.Instance.GetPassSkinSpecial(3));

            // Drone mission 2 starts out marked as passed once; after the win below, the count
            // stored for 2 becomes 2.
            Singleton<ItemManager>.Instance.SetPassDroneSpecial(2, 1);
            UIPopupSpecialDrone missions = ABIPlugins.SingletonPopup<UIPopupSpecialDrone>.Instance;
            missions.Show(1);
            // ClickPlay(2) leaves isSpecialDrone off; ClickPlay(1) is the call whose level is then
            // played.
            missions.ClickPlay(2);
            Assert.False(ItemManager.isSpecialDrone);
            missions.ClickPlay(1);
            LevelPrefab("DataDroneSpecial/Level2", 2, "3-2");
            Wave("Level3-2");
            PlayScene();
            Win();
            UIEndDroneSpecial drone = ui.dialogSpecialDroneResult.GetComponent<UIEndDroneSpecial>();
            Assert.True(game.trapManager.gameObject.activeSelf);
            Assert.Equal("6,000", drone.txtAward.text);
            Assert.Equal("x2", drone.txtAwardTicket.text);
            Assert.Equal(6000, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.Equal(2, Singleton<ItemManager>.Instance.GetTicketMiniship());
            Assert.Equal(2, Singleton<ItemManager>.Instance.GetPassDroneSpecial(2));
        }

        [Fact]
        public void ALaserDroneFiresItsNextBeamOnlyAfterTheLastEnds()
        {
            Boot();
            Campaign(1, 1);
            MiniShipController drone = Child<MiniShipController>("Drone4", player.transform, false);
            drone.typeMiniShip = 4;
            // The drone sits at the fourth entry, index 3, which ActiveMiniShip(4) turns on.
            player.miniShips = new[] { null, null, null, drone };
            player.ActiveMiniShip(4);

            // Each beam stays on for its 2.5 s burst.
            var beams = new System.Collections.Generic.List<float>();
            // -1 means no beam is on.
            float onAt = -1f;
            // The condition always answers false, so RunUntil samples every frame for the full 10
            // s and times each beam from its on and off edges.
            Engine.RunUntil(() =>
            {
                bool on = drone.laserObj.activeSelf;
                if (on && onAt < 0f) onAt = Time.time;
                if (!on && onAt >= 0f) { beams.Add(Time.time - onAt); onAt = -1f; }
                return false;
            }, 10f);
            // Ten seconds fit two whole beams; a beam still on at the end has no off edge and is
            // not counted.
            Assert.Equal(2, beams.Count);
            // The 0.05 s margin allows for a beam's end landing between frames.
            Assert.All(beams, seconds => Assert.InRange(seconds, 2.45f, 2.55f));
        }

        [Fact]
        public void AnEventLevelPlaysItsCampaignWaveAndBossAndOpensTheNextEventLevel()
        {
            Boot();
            GameManager.levelScene = 3;
            LevelPrefab("DataEvent/Level3", 3, "2-1", "8");
            Wave("Level2-1");
            Boss("DataBossCampaign/LevelBoss8-2");
            // isEvent is set on the game before the scene starts, which makes this an event run.
            PlayScene(root => game.isEvent = true);
            Win();
            Assert.Equal(3, Object.FindObjectOfType<NameBossView>().typeBossNow);
            Assert.Equal(2, Object.FindObjectOfType<NameBossView>().levelBossNow);
            // The saved event level moves from 3 to 4, the next event level.
            Assert.Equal(4, DecodeData.Get("Level" + GAMESTATE.nameEvent, 0));
            Assert.Equal(10, GameManager.goldMake);
        }

        [Fact]
        public void TheTutorialDropsItsPlannedItemsAndStopsTheGameUntilTheShipTakesThem()
        {
            // A new device starts in the tutorial, a campaign level before level 1.
            PlayerPrefs.DeleteKey("firstTutorialPass");
            // Booting from the Loading scene sets up the tutorial as level 0 in campaign mode.
            Boot("Loading");
            Assert.True(TSingleton<GameContext>.Instance.isTutorial);
            Assert.Equal(0, GameManager.levelScene);
            Assert.Equal(GamePlayMode.Campaign, ItemManager.PlayMode);
            // The same wave is registered twice because LevelManager.waveLength is set to 2 below.
            Wave("LevelTutorial-1", "LevelTutorial-1");
            Boss("DataBossCampaign/TutorialBoss1/LevelBossTutorial");
            TutorialManager tutorial = null;
            PlayScene(root =>
            {
                Child<LevelManager>("LevelManager", root).waveLength = 2;
                tutorial = Child<TutorialManager>("Tutorial", root);
                // The first key is shown with the hand at the start and the second when the game
                // slows for a dropped item.
                tutorial.dialogMsg = new[] { "msg_wave", "txt_ready", "btn_done" };
            });
            Engine.RunFor(2.5f);
            Assert.True(tutorial.hand.activeSelf);
            Assert.Equal(Text("msg_wave"), tutorial.tutorialTextMesh.text);

            // The first touch on the hand starts the waves (its handler is not in the code).
            tutorial.HideTutorial();
            LevelManager.Instance.ShowAllCampainWave();
            // The fourth kill drops the planned power item, and ItemManager.spawBonusIndex then
            // stands at 9.
            Assert.True(Play(() => ItemManager.enemyDeathCount == 4, 20f));
            BonusController bonus = Object.FindObjectOfType<BonusController>();
            Assert.Equal(BonusController.TYPE_POWER, bonus.type);
            Assert.Equal(9, ItemManager.spawBonusIndex);
            // The game runs below normal speed until the ship takes the item; Play then waits for
            // speed 1, after which the ship's bullet level is 1.
            Assert.True(Engine.RunUntil(() => Time.timeScale < 1f, 5f));
            Assert.Equal(Text("txt_ready"), tutorial.tutorialTextMesh.text);
            Assert.True(Play(() => Time.timeScale == 1f, 30f));
            Assert.Equal(1, PlayerController.Instance.levelBull);

            Win();
            Assert.False(TSingleton<GameContext>.Instance.firstWave);
            Assert.Equal(1000, DecodeData.Get(GAMESTATE.GOLD, 0));
            // The home button saves the tutorial as passed and level 1, then loads ChoseLevel on
            // the next Tick.
            ui.btnHomeWin.onClick.Invoke();
            Engine.Tick();
            Assert.Equal(1, PlayerPrefs.GetInt("firstTutorialPass"));
            Assert.Equal(1, DecodeData.Get(GAMESTATE.LEVEL, 0));
            Assert.Equal("ChoseLevel", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AfterALossTheFirstKillOfTheLevelsFirstWaveDropsAPowerItem()
        {
            Boot();
            Campaign(1, 1);
            Assert.True(Engine.RunUntil(() => Enemies().Length == 5, 10f));
            // Losing and skipping the save-me offer counts one loss in loseCounter.
            Die();
            saveMe.btnSkip.onClick.Invoke();
            Assert.Equal(1, PlayerPrefs.GetInt("loseCounter"));

            // On the replay the first kill drops a power item, and winning resets loseCounter to
            // 0.
            PlayScene();
            Assert.True(Engine.RunUntil(() => Enemies().Length == 5, 10f));
            Assert.True(Play(() => ItemManager.enemyDeathCount == 1, 20f));
            Assert.Equal(BonusController.TYPE_POWER, Object.FindObjectOfType<BonusController>().type);
            Win();
            Assert.Equal(0, PlayerPrefs.GetInt("loseCounter"));
        }

        [Fact]
        public void LossesSavedInAnEarlierSessionEaseOnlyTheLevelsTheyAreEnoughFor()
        {
            // A loss saved before Boot stands for one from an earlier session.
            PlayerPrefs.SetInt("loseCounter", 1);
            Boot();
            Campaign(1, 1);
            Assert.True(Play(() => ItemManager.enemyDeathCount == 1, 20f));
            Assert.NotNull(Object.FindObjectOfType<BonusController>());

            // On level 19 the same single loss brings no drop on the first kill.
            Campaign(19, 19);
            Assert.True(Engine.RunUntil(() => Enemies().Length == 5, 10f));
            Assert.True(Play(() => ItemManager.enemyDeathCount == 1, 20f));
            // One more Tick gives any drop from that kill a frame to appear, so the null check is
            // not made too early.
            Engine.Tick();
            Assert.Null(Object.FindObjectOfType<BonusController>());
        }

        /// <summary>
        /// The endless scene: its LevelManager plays the waves EndlessLevelGenerator picks, campaign
        /// waves (all with the enemies of Level1-1) and a boss every fifth wave.
        /// </summary>
        void EndlessScene()
        {
            // Eight levels of nine waves each register 72 waves, Level1-1 to Level8-9, for the
            // generator to choose from.
            for (int level = 1; level <= 8; level++)
            {
                for (int wave = 1; wave <= 9; wave++)
                {
                    Wave("Level" + level + "-" + wave);
                }
            }
            Boss("DataBossCampaign/LevelBoss4-1");
            Boss("DataBossCampaign/LevelBoss8-1");
            PlayScene(root =>
            {
                // The game and the UI are both put in endless mode and campaign is turned off
                // before the scene starts.
                game.endless = ui.endless = true;
                game.isCampaign = false;
                Child<LevelManager>("LevelManager", root);
            });
        }
    }
}
