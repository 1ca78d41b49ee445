/*
 * Xunit tests that drive the game's own code through whole campaign matches, the level map and the
 * end screens, in scenes assembled here from code rather than loaded from assets. Each test calls
 * Boot first, then builds a play scene (Campaign or PlayScene) or the map (MapScene) and acts
 * through button callbacks and messages. Wire fills the public reference fields that a prefab
 * would set, Prefab registers the objects the game loads by name, and Aim with Contacts plays the
 * ship and reports collisions. The fields below and the touching set carry state between these
 * helpers within one test, and Dispose resets the static play modes afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Campaign play and the modes built on it, in play scenes built as the engine loads them: the
    /// game's components on objects, prefabs that the code loads by name, and the engine's contacts.
    /// </summary>
    public partial class CampaignTests : Fresh, IDisposable
    {
        /// <summary>
        /// Each PlayScene call sets these to the objects of the scene it builds, so after a replay
        /// they point at the newest scene; Win, Die, Aim and the tests read them.
        /// </summary>
        GameManager game;
        UIGameplay ui;
        Player player;
        UISaveMe saveMe;
        UIDoubleGold doubleGold;

        /// <summary>
        /// Each test ends with no error logged by the game; the play modes are static in the game, so
        /// the next player starts in the campaign.
        /// </summary>
        void IDisposable.Dispose()
        {
            // The errors are copied before teardown and asserted only at the end, so a failing
            // assertion still leaves the static modes reset and the teardown finished.
            var errors = Engine.Errors.ToList();
            ItemManager.isSpecialMode = ItemManager.isSpecialSkin = ItemManager.isSpecialDrone = false;
            TSingleton<GameContext>.Instance.isTutorial = false;
            // An unqualified call cannot reach this explicit interface implementation, so this
            // runs the other Dispose visible on the class.
            Dispose();
            Assert.Empty(errors);
        }

        [Fact]
        public void ACampaignWaveIsShotDownAndTheLevelWonPaysItsGold()
        {
            Boot();
            Campaign(1, 1);
            // The Level1-1 data gives a first wave of five enemies at 3 health each; the wait
            // allows up to 10 seconds of engine time for all of them to spawn.
            Assert.True(Engine.RunUntil(() => Enemies().Length == 5, 10f));
            Assert.All(Enemies(), e => Assert.Equal(3f, e.health));
            Assert.Equal(5, SpawnEnemy.count);

            // Aim runs before every check, so the ship shoots the wave down and collects each
            // bonus; the wait ends once the spawner's count is 0 and no bonus is still falling.
            Assert.True(Play(() => SpawnEnemy.count == 0 && Object.FindObjectOfType<BonusController>() == null, 30f));
            // Five kills scored 50 points, and the kill counter agrees with the spawner's count of
            // 5.
            Assert.Equal(50, ui.scoreController.score);
            Assert.Equal(5, ItemManager.enemyDeathCount);
            Assert.Equal(1, PlayerController.Instance.levelBull);

            // Win plays on until a result dialog is shown; by then the spawner is gone and the
            // state is Win.
            Win();
            Assert.Null(Object.FindObjectOfType<SpawnEnemy>());
            Assert.Equal(GameManager.State.Win, GameManager.state);
            // The level's pay of 1000 gold is stored, and level 1 is recorded as passed with a
            // value of 1.
            Assert.Equal(1000, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.Equal(1, DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + 1, 0));

            // The next level is open on the map; the level won keeps its star.
            ui.btnNext.onClick.Invoke();
            // The Next button leaves the play scene for the map within 5 seconds.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "ChoseLevel", 5f));
            // With three buttons built, levels 1 and 2 show their numbers while level 3 shows no
            // text. The stored value for level 1 is unchanged, and levelScene has moved on to 2.
            MapScene(3);
            Assert.Equal(new[] { "1", "2", "" }, Object.FindObjectsOfType<LevelItem>().OrderBy(item => item.level).Select(item => item.mesh.text));
            Assert.Equal(1, DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + 1, 0));
            Assert.Equal(2, GameManager.levelScene);
        }

        [Fact]
        public void ALossWhoseSalePackWasShownThreeTimesGoesStraightToTheLoseScreen()
        {
            Boot();
            // Difficulty 1 at level 11 is the setup under which Save Me is priced in the next
            // test.
            GameManager.difficultLevelCampaign = 1;
            Campaign(11, 11);
            Assert.True(Engine.RunUntil(() => Enemies().Length == 5, 10f));
            // The in-app type and a popup rate of 100 set up the end-game sale popup. Storing a
            // count of 3 for every pack key from 0 to 59 marks each pack as already shown three
            // times, so skipping Save Me opens the lose dialog after a single frame.
            ItemManager.typeInappShow = 4;
            ItemManager.rateInappPopupEndgame = 100;
            for (int pack = 0; pack < 60; pack++) PlayerPrefs.SetInt("CountNotSaleShow" + pack, 3);
            TSingleton<AdmobManager>.Instance.handler.GetNextAdShowAction();

            Die();
            saveMe.btnSkip.onClick.Invoke();
            Engine.Tick();
            Assert.True(ui.dialogLose.activeSelf);
        }

        [Fact]
        public void TheDeadShipIsOfferedARevivePricedByLevelAndRefusedWithoutTheGold()
        {
            Boot();
            GameManager.difficultLevelCampaign = 1;
            DecodeData.Set(GAMESTATE.GOLD, 2500);
            Campaign(11, 11);
            Assert.True(Engine.RunUntil(() => Enemies().Length == 5, 10f));

            Die();
            Assert.Equal(GameManager.State.GameOver, GameManager.state);
            // At level 11 on difficulty 1 the revive costs 3000 gold. The label formats it with a
            // thousands separator, only the gold button is visible, and the free revive stays
            // hidden.
            Assert.Equal(3000, saveMe.GoldCost);
            Assert.Equal("3,000", saveMe.txtGold.text);
            Assert.True(saveMe.btnRelifeGold.gameObject.activeSelf);
            Assert.False(saveMe.btnRelifeFree.gameObject.activeSelf);

            // With 2500 gold the purchase is refused: the gold is unchanged, Save Me stays open,
            // the confirm popup reports the missing gold, and the ship stays hidden.
            saveMe.btnRelifeGold.onClick.Invoke();
            Assert.Equal(2500, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.True(ui.dialogSaveMe.activeSelf);
            Assert.Equal(Text("msg_not_enough_gold"), Confirm().txtMessage.text);
            Assert.False(player.gameObject.activeSelf);

            Confirm().btnClose.onClick.Invoke();
            // With 3500 gold the revive succeeds: 3500 - 3000 leaves 500, Save Me closes, play
            // resumes within 5 seconds, and the ship is active and alive again.
            DecodeData.Set(GAMESTATE.GOLD, 3500);
            saveMe.btnRelifeGold.onClick.Invoke();
            Assert.Equal(500, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.False(ui.dialogSaveMe.activeSelf);
            Assert.True(Engine.RunUntil(() => GameManager.state == GameManager.State.Playing, 5f));
            Assert.True(player.gameObject.activeSelf && !player.IsDeath);

            // Three seconds of play pass before the second contact. This time skipping Save Me
            // opens the lose dialog, and level 11 is recorded as the last level lost.
            Engine.RunFor(3.1f);
            Die();
            saveMe.btnSkip.onClick.Invoke();
            Assert.True(ui.dialogLose.activeSelf);
            Assert.Equal(11, GAMESTATE.lastLoseLevel);
        }

        [Fact]
        public void ALevelPickedOnTheMapStartsWithTheChosenDifficultyAndItsGold()
        {
            Boot();
            // Levels 1 to 3 hold 3, 2 and 1 stars, and the player has reached level 4, so the map
            // is built with five buttons.
            Stars(3, 2, 1);
            DecodeData.Set(GAMESTATE.LEVEL, 4);
            ConfigDifficulCampaign config = MapScene(5);

            // Picking level 3 makes it the scene to play and opens the difficulty popup on
            // difficulty 1, which pays 1500 gold.
            Pick(3);
            Assert.Equal(3, GameManager.levelScene);
            Assert.Equal(1, GameManager.difficultLevelCampaign);
            Assert.True(config.isActiveAndEnabled);
            Assert.Equal("1500", config.awardGold.text);

            // Back steps down to difficulty 0, which pays 120 and hides the star requirement.
            // Start then loads the Loading scene in campaign mode after one frame.
            Click(config.back);
            Assert.Equal(0, GameManager.difficultLevelCampaign);
            Assert.Equal("120", config.awardGold.text);
            Assert.False(config.starRequire.gameObject.activeSelf);
            Click(config.startGame);
            Engine.Tick();
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.Equal(GamePlayMode.Campaign, ItemManager.PlayMode);
        }

        [Fact]
        public void ALockedLevelAHardModeNotEarnedAndTooFewStarsAreRefused()
        {
            Boot();
            Stars(3, 2, 1);
            DecodeData.Set(GAMESTATE.LEVEL, 4);
            ConfigDifficulCampaign config = MapScene(5);
            // Level 4 reads 0 even though the default passed here is 1, so a value of 0 is stored
            // for it.
            Assert.Equal(0, DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + 4, 1));

            // Level 5 lies beyond the reached level 4, so the pick is ignored: levelScene keeps
            // Boot's 1 and the popup stays closed.
            Pick(5);
            Assert.Equal(1, GameManager.levelScene);
            Assert.False(config.isActiveAndEnabled);

            // Difficulty 1 of level 3 needs 10 stars, but levels 1 to 3 hold only 3 + 2 + 1 = 6,
            // so Start is refused.
            Pick(3);
            Assert.Equal("10", config.starRequire.text);
            Click(config.startGame);
            Assert.Equal(Text("msg_not_enough_star"), Confirm().txtMessage.text);

            // Next moves to the hardest difficulty, which pays 1800 and hides Next because no
            // higher difficulty follows. Start is refused there because the hard mode has not been
            // passed first.
            Click(config.next);
            Assert.Equal("1800", config.awardGold.text);
            Assert.False(config.next.gameObject.activeSelf);
            Click(config.startGame);
            Assert.Equal(Text("msg_pass_hard_mode_first"), Confirm().txtMessage.text);
            // After a frame the map is still the active scene, so neither refusal loaded a match.
            Engine.Tick();
            Assert.Equal("ChoseLevel", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void BoostersTakenBeforeAMatchGoBackToStockWhenThePopupIsClosed()
        {
            // The stock is written before Boot, so the game reads 2 lives and 1 bomb from the
            // start.
            PlayerPrefs.SetInt("NumLife", 2);
            PlayerPrefs.SetInt("NumBoom", 1);
            Boot();
            ItemManager.vip = 0;
            ConfigDifficulCampaign config = MapScene(1);
            UICustomItem popup = ABIPlugins.SingletonPopup<UICustomItem>.Instance;
            Pick(1);

            // Taking a booster moves one item from stock into the match. Power-up has no stock
            // here, so its click leaves it off.
            popup.btnLife.onClick.Invoke();
            popup.btnBoom.onClick.Invoke();
            popup.btnPowerUp.onClick.Invoke();
            Assert.True(ItemManager.life && ItemManager.activeBoom && !ItemManager.powerUp);
            Assert.Equal(1, PlayerPrefs.GetInt("NumLife"));
            Assert.Equal(0, PlayerPrefs.GetInt("NumBoom"));

            // Closing the popup gives the taken boosters back, and the stock returns to 2 and 1.
            popup.btnClose.onClick.Invoke();
            Assert.False(ItemManager.life || ItemManager.activeBoom);
            Assert.Equal(2, PlayerPrefs.GetInt("NumLife"));
            Assert.Equal(1, PlayerPrefs.GetInt("NumBoom"));

            // The reopened popup counts X2 lives again. A life taken now stays taken once the
            // match starts, and the stock keeps its 1.
            Pick(1);
            Assert.Equal("X2", popup.GetComponentInChildren<DialogItemManager>().life.GetComponentInChildren<TextMesh>().text);
            popup.btnLife.onClick.Invoke();
            Click(config.startGame);
            Engine.Tick();
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.True(ItemManager.life);
            Assert.Equal(1, PlayerPrefs.GetInt("NumLife"));
        }

        [Fact]
        public void TheEndScreenShowsTheGoldWonAndAVideoDoublesIt()
        {
            Boot();
            // Level 5 is both the level played and the level reached, so this win is its first
            // clear.
            Campaign(5, 5);
            Win();

            UIEndgameController end = ui.dialogWin.GetComponent<UIEndgameController>();
            // The win screen shows level 5 with the difficulty label for 0. It pays 1400 with no
            // boss gold, totals 1400, and offers to double that amount.
            Assert.True(end.ui.activeSelf);
            Assert.Equal(Text("title_level") + " 5", end.txtLevel.text);
            Assert.Equal(Text("btn_medium"), end.txtMode.text);
            Assert.Equal("1,400", end.txtGold.text);
            Assert.Equal("0", end.txtGoldBoss.text);
            Assert.Equal("1,400", end.txtTotalGold.text);
            Assert.Equal(1400, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.True(doubleGold.btnDouble.gameObject.activeSelf);
            Assert.Equal("+1,400", doubleGold.txtDoubleGold.text);

            // The video plays through the ad network; the next one is asked for once it has closed.
            doubleGold.btnDouble.onClick.Invoke();
            // While the video plays, no reward video is available.
            Assert.False(TSingleton<AdmobManager>.Instance.IsRewardVideoAvailable);
            // After half a second the reward has paid a second 1400, giving 2800. A video is
            // available again, the button is hidden, and its cooldown ends more than 500 seconds
            // from now.
            Engine.RunFor(0.5f);
            Assert.Equal(2800, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.True(TSingleton<AdmobManager>.Instance.IsRewardVideoAvailable);
            Assert.False(doubleGold.btnDouble.gameObject.activeSelf);
            Assert.True(Singleton<ItemManager>.Instance.ReadTimestamp("CountDownDoubleGold", DateTime.Now) > DateTime.Now.AddSeconds(500));
        }

        [Fact]
        public void ALowGoldReplayIsOfferedBonusGoldOnlyWhenItsCooldownsArePast()
        {
            Boot();
            // All five levels already hold a star and the player has reached level 6, so winning
            // level 5 is a replay. It pays 140, against 1400 for the first clear in the test
            // above, and offers neither the double nor the bonus.
            Stars(1, 1, 1, 1, 1);
            Campaign(5, 6);
            Win();
            Assert.Equal(140, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.False(doubleGold.btnDouble.gameObject.activeSelf || doubleGold.btnBonus.gameObject.activeSelf);

            // Five minutes of engine time pass before the second replay. Only after this wait is
            // the bonus of 700 offered, and claiming it brings the gold to 140 + 140 + 700 = 980.
            Engine.RunFor(300f, 1f);
            PlayScene();
            Win();
            Assert.True(doubleGold.btnBonus.gameObject.activeSelf);
            Assert.Equal("700", doubleGold.txtBonusGold.text);
            doubleGold.btnBonus.onClick.Invoke();
            Engine.RunFor(0.5f);
            Assert.Equal(140 + 140 + 700, DecodeData.Get(GAMESTATE.GOLD, 0));

            // Right after a bonus is claimed, a third replay offers neither button and pays only
            // its 140, for a total of 1120.
            PlayScene();
            Win();
            Assert.False(doubleGold.btnDouble.gameObject.activeSelf || doubleGold.btnBonus.gameObject.activeSelf);
            Assert.Equal(140 * 3 + 700, DecodeData.Get(GAMESTATE.GOLD, 0));
        }

        // ---------- the scene ----------

        /// <summary>
        /// The first scene starts the game as the program does and opens its first scene (Home, or
        /// the tutorial's); the play scene is loaded next.
        /// </summary>
        void Boot(string firstScene = "Home")
        {
            // A fixed random seed makes enemy placement and drops repeat from run to run, so
            // counts such as the score of 50 stay stable.
            UnityEngine.Random.InitState(4);
            // LoadStart starts the game as the program does. The wait lasts until the first scene
            // is active, up to 5 seconds.
            new GameObject("LoadStart").AddComponent<LoadStart>();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == firstScene, 5f));
            // These statics outlive scenes, so each test resets them before its first match.
            GameManager.state = GameManager.State.Playing;
            GameManager.difficultLevelCampaign = 0;
            GameManager.relifeInlevel = false;
            SpawnEnemy.count = 0;
            ItemManager.enemyDeathCount = ItemManager.spawBonusIndex = 0;
            // Only a Home start sets the first level; a tutorial start keeps the values the game
            // chose.
            if (firstScene == "Home")
            {
                GameManager.levelScene = 1;
                DecodeData.Set(GAMESTATE.LEVEL, 1);
            }
        }

        static GameObject Child(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            // Passing false keeps the new object's zero local position, so the child sits at its
            // parent's position.
            go.transform.SetParent(parent, false);
            // Under an inactive root, even an active child is not active in the hierarchy. Its
            // Awake therefore waits until the root is switched on.
            go.SetActive(active);
            return go;
        }

        static T Child<T>(string name, Transform parent, bool active = true) where T : Component
        {
            // The component is wired right after it is added, so under an inactive root its Awake
            // later finds every reference filled.
            return Wire(Child(name, parent, active).AddComponent<T>());
        }

        /// <summary>
        /// The engine's part for the references a prefab sets: each field left empty that holds an
        /// object or a component gets a child of its own (objects and the game's components hidden),
        /// lists and arrays of them 14 children, sprite lists 40 sprites.
        /// </summary>
        static T Wire<T>(T c, int depth = 0) where T : Component
        {
            // Only public instance fields are filled, and a field already set is left alone. Take
            // a UIGameplay field dialogSaveMe of type GameObject that is empty: it gets a hidden
            // child named dialogSaveMe. An empty Button field btnSkip gets an active child
            // carrying a Button.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                // item is the element type of an array or List<>, and null for a single reference.
                Type item = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                object value = f.GetValue(c);
                if (item == typeof(Sprite) && ((IList)value).Count == 0)
                {
                    var sprites = Enumerable.Range(0, 40).Select(i => new Sprite()).ToList();
                    // An array is replaced by a new one, while a list keeps its type with 40 fresh
                    // sprites.
                    f.SetValue(c, t.IsArray ? sprites.ToArray() : sprites);
                }
                else if (item != null && value != null && ((IList)value).Count == 0 && Wirable(item))
                {
                    // An array gets a new array of 14 parts, while an empty list is filled in
                    // place. The parts are named after the field plus their index, from 0 to 13.
                    IList list = t.IsArray ? Array.CreateInstance(item, 14) : (IList)value;
                    for (int i = 0; i < 14; i++)
                    {
                        object part = Part(c, f.Name + i, item, depth);
                        if (t.IsArray) list[i] = part; else list.Add(part);
                    }
                    f.SetValue(c, list);
                }
                else if (item == null && Wirable(t) && value as Object == null)
                {
                    f.SetValue(c, Part(c, f.Name, t, depth));
                }
            }
            return c;
        }

        static bool Wirable(Type t)
        {
            // GameManager types and UIGameplay are never made as parts, so each scene keeps only
            // the one instance built in PlayScene.
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
                && !typeof(GameManager).IsAssignableFrom(t) && t != typeof(UIGameplay);
        }

        static object Part(Component owner, string name, Type t, int depth)
        {
            // Parts of type GameObject and of the game's own components start hidden, so dialogs
            // open only when the game shows them; engine components such as Button start active.
            bool own = t.Assembly == typeof(GameManager).Assembly;
            GameObject go = Child(name, owner.transform, t != typeof(GameObject) && !own);
            if (t == typeof(GameObject)) return go;
            // A Transform is taken from the new child itself rather than added as a component.
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            Component part = go.AddComponent(t);
            // The game's components are wired one level deep; their own component parts stay
            // unwired, which keeps chains of references from growing without end.
            return own && depth < 1 ? Wire(part, depth + 1) : part;
        }

        /// <summary>A prefab built of the game's components; Resources holds it under its name.</summary>
        static GameObject Prefab(string name, Action<GameObject> build, bool inResources = true)
        {
            var go = new GameObject(name);
            // The template is inactive before build runs, so the components added to it do not
            // wake on the prefab itself.
            go.SetActive(false);
            build(go);
            Engine.MakePrefab(go);
            // Pool prefabs pass false, because the pool receives them directly.
            if (inResources) Resources.Register(name, go);
            return go;
        }

        /// <summary>The level prefab (or the scene's object): its LevelManager loads the level's waves.</summary>
        static void LevelPrefab(string name, int level, params string[] waves)
        {
            Prefab(name, go =>
            {
                LevelManager manager = go.AddComponent<LevelManager>();
                manager.level = level;
                // Campaign passes no wave names, so levelEvent is empty while waveLength stays at
                // 1.
                manager.waveLength = Math.Max(waves.Length, 1);
                manager.levelEvent = waves;
            });
        }

        /// <summary>A wave prefab: SpawnEnemy with its enemy data file.</summary>
        static void Wave(string name, string data = "Level1-1")
        {
            Prefab(name, go => go.AddComponent<SpawnEnemy>().nameData = data);
        }

        /// <summary>A boss wave: one boss enemy placed in the prefab.</summary>
        static void Boss(string name)
        {
            Prefab(name, go =>
            {
                // The boss starts at height 3, which is below Aim's 6 cutoff, so the ship targets
                // it. The collider lets Contacts report its hits, and it has 20 hit points.
                go.transform.position = new Vector3(0f, 3f, 0f);
                go.AddComponent<BoxCollider2D>();
                Enemy enemy = go.AddComponent<Enemy>();
                enemy.boss = enemy.enemyOld = true;
                enemy.hp = 20;
            });
        }

        /// <summary>A one-wave campaign level (the enemies of Level1-1), the player having reached maxLevel.</summary>
        void Campaign(int level, int maxLevel)
        {
            // Campaign(5, 6), for example, replays level 5 with level 6 reached, registering
            // Level5 and Level5-1. Both are registered before PlayScene, so they can be loaded by
            // name once the scene starts.
            DecodeData.Set(GAMESTATE.LEVEL, maxLevel);
            GameManager.levelScene = level;
            LevelPrefab("Level" + level, level);
            Wave("Level" + level + "-1");
            PlayScene();
        }

        /// <summary>The scene's pool ("Pools") with the prefabs that the code spawns by name.</summary>
        static void Pools(Transform root)
        {
            // Spawns look prefabs up by name in this pool. The first three names carry the
            // components the tests depend on, and the rest only have to exist.
            SpawnPool pool = Child("Pools", root).AddComponent<SpawnPool>();
            var prefabs = new List<GameObject>
            {
                Prefab("EnemyNew", go => { go.AddComponent<BoxCollider2D>(); go.AddComponent<EnemyFly>(); go.AddComponent<Enemy>(); }, false),
                Prefab("BullPlayer", go => { go.tag = "bull"; go.AddComponent<BoxCollider2D>(); go.AddComponent<BulletController>(); }, false),
                Prefab("Bonus", go => { go.AddComponent<BoxCollider2D>(); go.AddComponent<BonusController>(); }, false),
            };
            prefabs.AddRange(new[] { "Rock", "BonusQuest", "BonusMini", "Explosion", "BullEnemy", "EffBossHit", "EffHitBull8", "EffHitBull8Skin1",
                "EffDie", "EffHitBull7", "EffHitBull10", "EffHitShield", "BullPlayerNew2", "Rocket", "RocketMiniShip", "fireball", "EnemyBomb" }
                .Select(name => Prefab(name, go => { }, false)));
            // Each prefab gets its own PrefabPool in the scene's SpawnPool.
            prefabs.ForEach(prefab => pool.CreatePrefabPool(new PrefabPool(prefab.transform)));
        }

        /// <summary>The play scene: pool, ship, HUD, play UI with its dialogs and result screens, GameManager.</summary>
        void PlayScene(Action<Transform> setup = null)
        {
            // The load finishes on the next tick, and only then is the new scene filled.
            SceneManager.LoadScene("GamePlay");
            Engine.Tick();
            Transform root = new GameObject("GamePlay").transform;
            // The whole tree stays inactive while it is built. Awake, OnEnable and Start run only
            // after activation below, once every reference is in place.
            root.gameObject.SetActive(false);
            Pools(root);
            GameObject ship = Child("Player", root);
            ship.tag = "Player";
            // The ship sits at height -4, the same line Aim keeps it on.
            ship.transform.position = new Vector3(0f, -4f, 0f);
            ship.AddComponent<BoxCollider2D>();
            ship.AddComponent<PlayerController>();
            player = ship.AddComponent<Player>();
            TimeController time = Child<TimeController>("Time", root);
            Child<PowerController>("Power", root);
            Child<WaveDisplay>("WaveDisplay", root);
            GameObject bossName = Child("NameBoss", root);
            bossName.AddComponent<SpriteRenderer>();
            Wire(bossName.AddComponent<NameBossView>()).listName = Enumerable.Range(1, 40).Select(i => "Boss" + i).ToArray();
            // The bomb spawner is active only in the special skin mode.
            Child<SpawnEnemyBomb>("SpawnEnemyBomb", root, ItemManager.isSpecialSkin);

            ui = Child<UIGameplay>("UIGameplay", root);
            Child<DialogConfirm>("DialogConfirm", ui.transform, false);
            Child<UIRewardAll>("RewardAll", ui.transform);
            // uiDoubleGold is a part that Wire(ui) created and wired one level deep.
            doubleGold = ui.uiDoubleGold;
            saveMe = Wire(ui.dialogSaveMe.AddComponent<UISaveMe>());
            // The revive and reward buttons start hidden, so any button a test finds visible was
            // shown by the game.
            foreach (Button hidden in new[] { saveMe.btnRelifeFree, saveMe.btnRelifeGold, saveMe.btnRelifeCrystal, saveMe.btnRelifeVideo, doubleGold.btnDouble, doubleGold.btnBonus })
            {
                hidden.gameObject.SetActive(false);
            }
            Wire(ui.dialogWin.AddComponent<UIEndgameController>()).isWin = true;
            Wire(ui.dialogLose.AddComponent<UIEndgameController>());
            Wire(ui.dialogSpecialResult.AddComponent<UIEndSpecialMode>()).timeController = time;
            Wire(ui.dialogSpecialDroneResult.AddComponent<UIEndDroneSpecial>()).timeController = time;
            // The true argument includes inactive objects, so the win and lose screens both
            // receive the timer.
            foreach (var end in root.GetComponentsInChildren<UIEndgameController>(true)) end.time = time;

            game = Child("GameManager", root).AddComponent<GameManager>();
            // The references are set before Wire runs, so Wire leaves them as they are.
            game.uiGameplayController = ui;
            game.timeController = time;
            game.isCampaign = true;
            Wire(game);
            // setup can change the tree while it is still inactive.
            setup?.Invoke(root);
            root.gameObject.SetActive(true);
        }

        /// <summary>The map scene ("ChoseLevel"): its level buttons and the popup before a match.</summary>
        static ConfigDifficulCampaign MapScene(int levels)
        {
            // The map scene is built the same way as the play scene: load, tick, then fill an
            // inactive root.
            SceneManager.LoadScene("ChoseLevel");
            Engine.Tick();
            Transform root = new GameObject("ChoseLevel").transform;
            root.gameObject.SetActive(false);
            Child<UIChooseLevel>("Map", root);
            Child<DialogConfirm>("DialogConfirm", root, false);
            // Every level button shares one star prefab, which is not registered in Resources.
            GameObject star = Prefab("Stars", go => Wire(go.AddComponent<StarOfLevel>()), false);
            for (int i = 1; i <= levels; i++)
            {
                LevelItem item = Child<LevelItem>("Level" + i, root);
                item.level = i;
                item.star = star;
            }
            UICustomItem popup = Child<UICustomItem>("UICustomItem", root, false);
            // A slot is a child with a SpriteRenderer and a wired ImageChange; the popup's
            // difficulty panel and item rows are built from slots.
            ImageChange Slot(Transform parent)
            {
                GameObject slot = Child("Slot", parent);
                slot.AddComponent<SpriteRenderer>();
                return Wire(slot.AddComponent<ImageChange>());
            }
            ConfigDifficulCampaign config = Wire(Slot(popup.panelCampaign.transform).gameObject.AddComponent<ConfigDifficulCampaign>());
            DialogItemManager items = Child("Items", popup.transform).AddComponent<DialogItemManager>();
            SpriteRenderer Item(string name)
            {
                SpriteRenderer icon = Child<SpriteRenderer>(name, Slot(items.transform).transform);
                // The Count TextMesh under each icon holds the item's count, as in the X2 read for
                // lives.
                Child<TextMesh>("Count", icon.transform);
                return icon;
            }
            items.life = Item("Life");
            items.powerUp = Item("PowerUp");
            items.superPower = Item("Super");
            items.boom = Item("Boom");
            items.shied = Item("Shield");
            items.spaceShip = Slot(Slot(items.transform).transform);
            root.gameObject.SetActive(true);
            // One tick after activation lets the map's start-up code run before the caller uses
            // it.
            Engine.Tick();
            return config;
        }

        /// <summary>Stars won on levels 1, 2 …: the difficulty passed there.</summary>
        static void Stars(params int[] stars)
        {
            // Level numbers start at 1. Stars(3, 2, 1), for example, stores 3 for level 1, 2 for
            // level 2 and 1 for level 3.
            for (int i = 0; i < stars.Length; i++)
            {
                DecodeData.Set(GAMESTATE.PASS_CAMPAIGN + (i + 1), stars[i]);
            }
        }

        /// <summary>The level's button on the map is clicked; the popup shows on the next frame.</summary>
        static void Pick(int level)
        {
            // Single throws unless exactly one button has that level, so the map must have been
            // built with at least that many levels.
            Object.FindObjectsOfType<LevelItem>().Single(item => item.level == level).btnLevel.onClick.Invoke();
            Engine.Tick();
        }

        /// <summary>The mouse is released on a collider button.</summary>
        static void Click(EventClickButton button) => button.SendMessage("OnMouseUpAsButton");

        // ---------- the player's part ----------

        static Enemy[] Enemies() => Object.FindObjectsOfType<Enemy>();

        static string Text(string key) => TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(key);

        static DialogConfirm Confirm() => ABIPlugins.SingletonPopup<DialogConfirm>.Instance;

        /// <summary>Plays on (Aim) until the condition holds.</summary>
        bool Play(Func<bool> until, float seconds)
        {
            // The ship moves and contacts are sent before every check, so the game reacts during
            // the wait.
            return Engine.RunUntil(() => { Aim(); return until(); }, seconds);
        }

        /// <summary>Plays until the win and the result panel are shown.</summary>
        void Win()
        {
            // A win may end on the campaign screen or on one of the two special result screens;
            // the wait lasts up to 30 seconds. Half a second more then passes before the caller
            // reads the screen.
            Assert.True(Play(() => ui.dialogWin.activeSelf || ui.dialogSpecialResult.activeSelf || ui.dialogSpecialDroneResult.activeSelf, 30f));
            Engine.RunFor(0.5f);
        }

        /// <summary>An enemy rams the ship (the engine reports the contact) until Save Me is shown.</summary>
        void Die()
        {
            // The first enemy's collider is reported to the ship, so at least one enemy must
            // exist. The wait for Save Me lasts up to 5 seconds, and one tick more follows it.
            player.SendMessage("OnTriggerEnter2D", Enemies().First().GetComponent<Collider2D>());
            Assert.True(Engine.RunUntil(() => ui.dialogSaveMe.activeSelf, 5f));
            Engine.Tick();
        }

        /// <summary>The finger keeps the ship under the leftmost enemy, or goes to take the item that falls.</summary>
        void Aim()
        {
            BonusController bonus = Object.FindObjectOfType<BonusController>();
            // Only enemies below height 6 count as targets. With none, the ship goes to x 0.
            Enemy enemy = Enemies().Where(e => e.transform.position.y < 6f).OrderBy(e => e.transform.position.x).FirstOrDefault();
            Vector3 pos = new Vector3(enemy != null ? enemy.transform.position.x : 0f, -4f, 0f);
            if (bonus != null)
            {
                // A bonus comes first. Above height 0 the ship waits under it: a bonus at (1.2, 2)
                // puts the ship at (1.2, -4). Below 0 the ship moves onto it, so a bonus at (1.2,
                // -1) puts the ship there.
                pos = bonus.transform.position.y < 0f ? bonus.transform.position : new Vector3(bonus.transform.position.x, -4f, 0f);
            }
            player.transform.position = pos;
            Contacts();
        }

        /// <summary>
        /// Holds the ordered pairs of colliders that are in contact now. It lasts for the whole
        /// test, across scenes.
        /// </summary>
        readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The engine's part: colliders that meet get OnTriggerEnter2D, once a contact.</summary>
        void Contacts()
        {
            // Every ordered pair is checked, so each side of a contact receives OnTriggerEnter2D.
            // Two objects meet when they are closer than 0.6 units.
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            foreach (Collider2D a in colliders)
            {
                foreach (Collider2D b in colliders)
                {
                    // Pairs with an inactive object are skipped and stay in the set as they were.
                    if (a == b || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                    // A pair that separates is forgotten, so a later meeting is reported again,
                    // while a pair that stays in contact is reported only once.
                    if ((a.transform.position - b.transform.position).magnitude >= 0.6f) touching.Remove((a, b));
                    else if (touching.Add((a, b))) a.SendMessage("OnTriggerEnter2D", b);
                }
            }
        }
    }
}
