/*
 * Tests boss fights, the pong mini-game and the tester hotkey panel in scenes built by hand.
 * BuildBoss lays out a wave holding the boss, its animator and two health modules that split the
 * boss's hp. It lets a test change that layout before the wave becomes active, and stores the
 * parts in fields. Shoot stands in for a player's bullet hitting a module, NextShots for a shot
 * animation ending, and Goal for the pong ball reaching a goal; Engine.Tick, RunFor and RunUntil
 * then advance simulated time. Panel fills MGDebugHotkey's public GameObject and UI fields by
 * reflection. The two tests that set GameManager.state put it back in finally blocks.
 */
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BossTests : Fresh
    {
        /// <summary>
        /// Set by BuildBoss: the wave root, the boss and its animator, the phase 0 gun and the
        /// phase 1 core.
        /// </summary>
        GameObject wave;
        MGBossController boss;
        Animator anim;
        MGBaseModule gun, core;

        [Fact]
        public void BossSharesItsHpFiresItsShotsInTurnAndDiesPhaseByPhase()
        {
            BuildBoss();
            Engine.Tick();

            // hp 1000 grows by 1.8 and is shared out 40/60.
            Assert.Equal(1800f, boss.hp);
            // The shares apply to the grown hp: 1800 × 0.4 = 720 for the gun and 1800 × 0.6 = 1080
            // for the core.
            Assert.Equal(720f, gun.maxHp);
            Assert.Equal(1080f, core.hp);

            // The end of each shot's animation asks for the next one: every shot of the pool (not
            // shot 0) once before any repeats.
            string[] played = NextShots(4);
            // With phaseShots 3, phase 0 has P0_S0 to P0_S2. Leaving out shot 0 gives a pool of S1
            // and S2, so each pair of calls plays both, in either order.
            Assert.Equal(new[] { "P0_S1", "P0_S2" }, played.Take(2).OrderBy(s => s));
            Assert.Equal(new[] { "P0_S1", "P0_S2" }, played.Skip(2).OrderBy(s => s));

            // The boss's hp is the sum of its modules: 720 − 700 leaves the gun at 20, and 20 +
            // 1080 = 1100.
            Shoot(gun, 700f);
            Assert.Equal(20f, gun.hp);
            Assert.Equal(1100f, boss.hp);
            Assert.Equal(0, boss.currentPhase);

            // The second hit kills the gun. Only its last 20 hp come off the boss, leaving the
            // core's 1080. Phase 1 begins with the core shown and the gun's bar hidden.
            Shoot(gun, 700f);
            Assert.True(gun.isDead);
            Assert.Equal(1080f, boss.hp);
            Assert.Equal(1, boss.currentPhase);
            Assert.True(core.gameObject.activeSelf);
            Assert.False(gun.healthBar.gameObject.activeSelf);
            // Phase 1 has two shots, so S1 is the only shot in its pool.
            Assert.Equal(new[] { "P1_S1" }, NextShots(1));

            Shoot(core, 2000f);
            Assert.True(core.isDead);
            Assert.True(boss.isDead);
            // Half a second after its death the boss object is already hidden.
            Engine.RunFor(0.5f);
            Assert.False(boss.gameObject.activeSelf);

            // The boss's death counts as a boss enemy's, and its wave is gone once the explosion
            // has played, which ends the level.
            Assert.Equal(1, ItemManager.enemyDeathCount);
            // The wave still exists 3.5 s after the kill and is gone by 4.5 s.
            Engine.RunFor(3f);
            Assert.True(wave != null);
            Engine.RunFor(1f);
            Assert.True(wave == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ConfigSharesTheHpByModulePathAndKeepsTheMultipliersUntilApplied()
        {
            BuildBoss();
            Engine.Tick();

            // The module keys are hierarchy paths that start at the boss's own object
            // (Boss/Anim/...), not at the wave. ApplyConfig replaces the 0.4/0.6 shares at once,
            // giving 1800 × 0.25 = 450 and 1800 × 0.75 = 1350. The hp, anim and bullet multipliers
            // are held back.
            boss.ApplyConfig("{\"modules\":{\"Boss/Anim/Gun\":{\"hp\":0.25},\"Boss/Anim/Core\":{\"hp\":0.75}},"
                + "\"hp\":2,\"anim\":1.5,\"bullet\":1.25}");

            Assert.Equal(450f, gun.hp);
            Assert.Equal(1350f, core.maxHp);
            Assert.Equal(1f, anim.speed);

            // Now the held multipliers apply: hp doubles, to 900 for the gun and 3600 for the
            // boss, the animator runs at 1.5 and bullets at 1.25.
            boss.ApplyStatMult();

            Assert.Equal(900f, gun.hp);
            Assert.Equal(3600f, boss.maxHp);
            Assert.Equal(1.5f, anim.speed);
            Assert.Equal(1.25f, boss.bulletSpeedMult);
        }

        [Fact]
        public void ALimitedShotExpiresAndAGuardedShotEndsWithItsLastGuard()
        {
            MGBaseModule wing = null;
            BuildBoss(() =>
            {
                // A third module with no hp share; once it dies, shot 2 is no longer played.
                wing = Module(anim.transform, "Wing", 0f);
                wing.hp = 100f;
                wing.disableShotsOnDes = new[] { 2 };
                wing.autoDesAnim = true;
                boss.phase0Objs = new[] { gun, wing };
                // Phase 0 now has four shots, its shot limit entry holds {0, 1}, and shots play in
                // order rather than at random.
                boss.phaseShots = new[] { 4, 1, 1 };
                boss.phaseShotLimit = new[] { new MGArrayInt { array = new[] { 0, 1 } } };
                boss.useRandomShot = false;
            });
            Engine.Tick();

            // In order the pool is S1, S2, S3, but S1 plays only once and then drops out, so the
            // fourth shot is S2 rather than S1.
            Assert.Equal(new[] { "P0_S1", "P0_S2", "P0_S3", "P0_S2" }, NextShots(4));

            // The wing dies but the gun lives, so the phase stays 0. Shot 2, which was playing,
            // goes to P0_S2_Out. With S1 spent and S2 disabled, only S3 is left.
            Shoot(wing, 100f);

            Assert.True(wing.isDead);
            Assert.Equal(0, boss.currentPhase);
            Assert.Equal("P0_S2_Out", anim.currentState);
            Assert.Equal(new[] { "P0_S3", "P0_S3" }, NextShots(2));
        }

        string[] NextShots(int count)
        {
            string[] played = new string[count];
            for (int i = 0; i < count; i++)
            {
                // Each call stands in for a shot animation ending: SwitchShotType picks the next
                // shot, and the animator's current state names it.
                boss.animEvent.SwitchShotType();
                played[i] = anim.currentState;
            }
            return played;
        }

        [Fact]
        public void PongBringsInTheBallFiresTheScoredSidesPatternAndStopRestoresBoth()
        {
            // The prefabs sit under an inactive root so that they never run themselves; the live
            // ball checked below is a clone, not this prefab.
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            GameObject playerBullet = Child(prefabs.transform, "BullPong");
            GameObject enemyBullet = Child(prefabs.transform, "BullEnemyPong");
            GameObject ballPrefab = Child(prefabs.transform, "Ball");
            MGPongBall ball = ballPrefab.AddComponent<MGPongBall>();
            ball.col = ballPrefab.AddComponent<CircleCollider2D>();
            ball.rig = ballPrefab.AddComponent<Rigidbody2D>();
            // The ball carries its own shot emitter and both bullet prefabs, one for each side's
            // pattern.
            ball.shot = Child(ballPrefab.transform, "Shot").AddComponent<UbhBaseShot>();
            ball.prefabPlayerBullet = playerBullet;
            ball.prefabEnemyBullet = enemyBullet;

            MGShield bossShield = null;
            BuildBoss(() =>
            {
                // The pong parts go in before the wave becomes active: the pong mover, the
                // animator transform that the mini-game rescales, and a hidden boss shield.
                boss.mgBossMovePong = boss.gameObject.AddComponent<MGBossMovePong>();
                boss.pongScaleT = anim.transform;
                bossShield = Child(boss.transform, "Shield").AddComponent<MGShield>();
                bossShield.gameObject.SetActive(false);
                boss.shield = bossShield;
            });
            GameObject playerGo = new GameObject("Player");
            // The player starts at y −2; the intro below moves it to −5.
            playerGo.transform.position = new Vector3(1f, -2f);
            PlayerController player = playerGo.AddComponent<PlayerController>();
            Collider2D playerCol = playerGo.AddComponent<BoxCollider2D>();
            player.frontShield = Child(playerGo.transform, "FrontShield").AddComponent<MGShield>();
            player.frontShield.gameObject.SetActive(false);

            GameObject field = new GameObject("PongGame");
            // The field is wired while inactive; once it is switched on, a tick spawns a hidden
            // ball clone into MGPongBall.instance.
            field.SetActive(false);
            MGPongGame pong = field.AddComponent<MGPongGame>();
            pong.mgbc = boss;
            pong.prefabBall = ballPrefab;
            field.SetActive(true);
            Engine.Tick();
            MGPongBall liveBall = MGPongBall.instance;
            Assert.NotSame(ball, liveBall);
            Assert.False(liveBall.gameObject.activeSelf);

            // StartGame shows the ball, turns off the player's collider and vertical movement, and
            // engages both shields at once.
            pong.StartGame();

            Assert.True(liveBall.gameObject.activeSelf);
            Assert.False(playerCol.enabled);
            Assert.False(player.canMoveY);
            Assert.True(bossShield.isEngaged);
            Assert.True(player.frontShield.isEngaged);
            // Within 2.5 s the intro is over. The ball moves with its collider on, and the
            // player's collider and movement are back. The player is at y −5 and the boss at y 5,
            // the boss art is at half scale, and the normal boss mover is off.
            Engine.RunFor(2.5f);
            Assert.True(liveBall.isMoving);
            Assert.True(liveBall.col.enabled);
            Assert.True(playerCol.enabled);
            Assert.True(player.canMove);
            Assert.Equal(-5f, playerGo.transform.position.y, 3);
            Assert.Equal(5f, boss.transform.position.y, 3);
            Assert.Equal(0.5f, anim.transform.localScale.x, 3);
            Assert.False(boss.mgBossMove.enabled);

            // A goal at the enemy's end fires one player bullet, and a goal at the player's end
            // fires one enemy bullet.
            Goal(liveBall, "EnemyGoal");
            Assert.Single(Fired(playerBullet));
            Goal(liveBall, "PlayerGoal");
            Assert.Single(Fired(enemyBullet));

            // One second after StopGame, everything StartGame changed is undone: the ball is
            // hidden and still, the shields are off, the mover is on, the scale is back to 1 and
            // isPlayingPong is cleared.
            pong.StopGame();
            Engine.RunFor(1f);

            Assert.False(liveBall.gameObject.activeSelf);
            Assert.False(liveBall.isMoving);
            Assert.True(player.canMoveY);
            Assert.False(bossShield.isEngaged);
            Assert.False(player.frontShield.isEngaged);
            Assert.True(boss.mgBossMove.enabled);
            Assert.Equal(1f, anim.transform.localScale.x, 3);
            Assert.False(anim.GetBool("isPlayingPong"));
            Assert.Empty(Engine.Errors);
        }

        static void Goal(MGPongBall ball, string goal)
        {
            // The collision's object is a bare object named after the goal, with nothing else set
            // on it.
            ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = new GameObject(goal) });
        }

        static GameObject[] Fired(GameObject bulletPrefab)
        {
            // Counts only active objects in the bullet pool that carry the prefab's name, so
            // bullets waiting in the pool are not counted.
            return UbhObjectPool.Instance.transform.Cast<Transform>().Select(t => t.gameObject)
                .Where(g => g.name == bulletPrefab.name && g.activeSelf).ToArray();
        }

        [Fact]
        public void HotkeysSetTheTimeScaleAndLoadTheChosenBoss()
        {
            MGDebugHotkey hotkey = Panel();
            WaitScene waitScene = new GameObject("WaitScene").AddComponent<WaitScene>();
            waitScene.contentLoading = Child(waitScene.transform, "ContentLoading");
            waitScene.contentLoading.SetActive(false);
            Engine.Tick();
            // The boss dropdown's sixth option reads 16, the level that index 5 loads below.
            Assert.Equal("16", hotkey.ddBoss.options[5].text);

            // Panel wired the slider to OnSetTimeScale, so setting its value sets the time scale:
            // 0.75 gives 5.5 (550%) and 0.25 gives 0.5 (50%).
            hotkey.sliderTimeScale.value = 0.75f;
            Assert.Equal(5.5f, Time.timeScale, 3);
            Assert.Equal("550%", hotkey.txtTimeScale.text);
            hotkey.sliderTimeScale.value = 0.25f;
            Assert.Equal(0.5f, Time.timeScale, 3);
            Assert.Equal("50%", hotkey.txtTimeScale.text);

            // Option 5 loads level 16, and difficulty index 2 loads as difficulty 3. PlayerPrefs
            // lvBossToLoad stores the chosen index, 5, not the level.
            hotkey.ddBoss.value = 5;
            hotkey.ddBossDif.value = 2;
            hotkey.LoadBossLevel();
            Engine.Tick();

            Assert.Equal(5, PlayerPrefs.GetInt("lvBossToLoad"));
            Assert.Equal(16, GameManager.levelScene);
            Assert.Equal(3, GameManager.difficultLevelBoss);
            Assert.Equal("LoadingBoss", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.True(hotkey.menuContainer.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HotkeysKillAPhaseBombEveryEnemyAndShieldTheShipOnlyInPlay()
        {
            BuildBoss();
            MGDebugHotkey hotkey = Panel();
            // An old-style enemy under the wave, with its hp set while it is inactive; the asserts
            // read its health.
            GameObject shipGo = Child(wave.transform, "EnemyOld");
            shipGo.SetActive(false);
            Enemy ship = shipGo.AddComponent<Enemy>();
            ship.enemyOld = true;
            ship.hp = 50f;
            shipGo.SetActive(true);
            // UIGameplay and its camera are there, but the component is disabled, so its Start and
            // Update do not run.
            GameObject ui = new GameObject("UIGameplay");
            ui.SetActive(false);
            UIGameplay gameplay = ui.AddComponent<UIGameplay>();
            gameplay.mCamera = Child(ui.transform, "Camera").AddComponent<CameraFollow>();
            gameplay.enabled = false;
            ui.SetActive(true);
            ItemInGamePlay items = new GameObject("ItemInGamePlay").AddComponent<ItemInGamePlay>();
            // The shield object that the Shield hotkey shows; it starts hidden.
            GameObject shield = items.objShied = Child(items.transform, "Shield");
            shield.SetActive(false);
            Engine.Tick();
            GameManager.State was = GameManager.state;
            try
            {
                // While the game is paused every hotkey does nothing: the gun keeps 720, the ship
                // keeps 50 and the shield stays hidden.
                GameManager.state = GameManager.State.Pause;
                hotkey.KillBoss();
                hotkey.DropBomb();
                hotkey.Shield();
                Assert.Equal(720f, gun.hp);
                Assert.Equal(50f, ship.health);
                Assert.False(shield.activeSelf);

                GameManager.state = GameManager.State.Playing;
                // With bombTo1HP set, KillBoss and the bomb leave the gun and the ship at 1 hp, so
                // no phase ends.
                hotkey.bombTo1HP = true;
                hotkey.KillBoss();
                hotkey.DropBomb();
                Assert.Equal(1f, gun.hp);
                Assert.Equal(1f, ship.health);
                Assert.Equal(0, boss.currentPhase);

                // Without it, the bomb kills the gun and phase 1 starts with the core at its full
                // 1080; the ship is destroyed on the next tick.
                hotkey.bombTo1HP = false;
                hotkey.DropBomb();
                Assert.True(gun.isDead);
                Assert.Equal(1, boss.currentPhase);
                Assert.Equal(1080f, core.hp);
                Engine.Tick();
                Assert.True(ship == null);

                // The hotkey shield makes the player invincible and ends within 10.1 s.
                hotkey.Shield();
                Assert.True(shield.activeSelf);
                Assert.True(ItemManager.isInvi);
                Engine.RunFor(10.1f);
                Assert.False(shield.activeSelf);
                Assert.False(ItemManager.isInvi);
                Assert.Empty(Engine.Errors);
            }
            finally
            {
                // GameManager.state and isInvi are static, so they are put back for the tests that
                // follow.
                GameManager.state = was;
                ItemManager.isInvi = false;
            }
        }

        [Fact]
        public void AutopilotSteersTheShipOutOfABulletsPath()
        {
            PlayScene();
            UbhObjectPool pool = UbhObjectPool.Instance;
            MGDebugHotkey hotkey = Panel();
            hotkey.playerAILayer = LayerMask.GetMask("PlayerAI");
            Transform ship = new GameObject("Player").AddComponent<PlayerController>().transform;
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            GameObject bullet = Child(prefabs.transform, "BullEnemy");
            bullet.AddComponent<EBull>();
            UbhBaseShot gun = new GameObject("EnemyGun").AddComponent<UbhBaseShot>();
            // The gun stands at the x the autopilot brings the ship to, turned 180° about z so
            // that its up axis points down toward the ship.
            gun.transform.position = new Vector3(-0.175f, 0f);
            gun.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            gun._BulletPrefab = bullet;
            gun._BulletSpeed = 6f;
            GameManager.State was = GameManager.state;
            try
            {
                GameManager.state = GameManager.State.Playing;
                hotkey.OnClickToggleAI(true);
                // Five frames with the autopilot on bring the ship to (−0.175, −6.25), straight
                // below the gun.
                Engine.RunFrames(5);
                Assert.Equal(-0.175f, ship.position.x, 3);
                Assert.Equal(-6.25f, ship.position.y, 3);

                // The pool was empty, so its first child is the bullet just fired. Within 2 s the
                // ship must pass x 0.4 while the bullet is still more than a unit above it, and
                // the autopilot must still be on.
                gun.Shot();
                Transform fired = pool.transform.GetChild(0);
                Assert.True(Engine.RunUntil(() => ship.position.x > 0.4f, 2f));
                Assert.True(fired.position.y > ship.position.y + 1f);
                Assert.True(hotkey.togglePlayerAI.isOn);
            }
            finally
            {
                GameManager.state = was;
            }
        }

        /// <summary>
        /// The tester panel as its prefab holds it: every text, slider, toggle, dropdown, input and
        /// container it refers to, the sliders wired to their handlers.
        /// </summary>
        static MGDebugHotkey Panel()
        {
            GameObject go = new GameObject("MGDebugHotkey");
            // The panel stays inactive until every field is set, so it starts with its references
            // in place.
            go.SetActive(false);
            MGDebugHotkey hotkey = go.AddComponent<MGDebugHotkey>();
            // GetFields lists only public fields. Each GameObject field gets a new child named
            // after the field. A UnityEngine.UI field gets one only if it is still null, with a
            // component of the field's type.
            foreach (FieldInfo field in typeof(MGDebugHotkey).GetFields())
            {
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(hotkey, Child(go.transform, field.Name));
                }
                else if (field.FieldType.Namespace == "UnityEngine.UI" && field.GetValue(hotkey) == null)
                {
                    field.SetValue(hotkey, Child(go.transform, field.Name).AddComponent(field.FieldType));
                }
            }
            // Only these two listeners are wired; the time scale and boss dropdown checks rely on
            // them firing when the value is set.
            hotkey.sliderTimeScale.onValueChanged.AddListener(hotkey.OnSetTimeScale);
            hotkey.ddBoss.onValueChanged.AddListener(hotkey.OnEditDD);
            go.SetActive(true);
            return hotkey;
        }

        /// <summary>
        /// A boss as its prefab holds it, under a wave: the boss, its animator with the movers, a gun
        /// for phase 0 and a core (hidden) for phase 1, each with a hit box and a health bar.
        /// </summary>
        void BuildBoss(System.Action prefab = null)
        {
            PlayScene();
            wave = new GameObject("Wave");
            // The wave stays inactive until the prefab callback has run, so the boss and its
            // modules start with the test's changes in place.
            wave.SetActive(false);
            GameObject bossGo = Child(wave.transform, "Boss");
            GameObject animGo = Child(bossGo.transform, "Anim");
            boss = bossGo.AddComponent<MGBossController>();
            anim = animGo.AddComponent<Animator>();
            animGo.AddComponent<MGAnimEvent>();
            animGo.AddComponent<MGBossMove>();
            // Shares of 0.4 and 0.6 split the boss's grown hp between the two modules.
            gun = Module(animGo.transform, "Gun", 0.4f);
            core = Module(animGo.transform, "Core", 0.6f);
            core.gameObject.SetActive(false);

            // Base hp 1000 becomes 1800 once the boss starts; phaseShots gives phases 0, 1 and 2
            // three, two and one shots.
            boss.boss = true;
            boss.hp = 1000f;
            boss.anim = anim;
            boss.phaseShots = new[] { 3, 2, 1 };
            boss.phase0Objs = new[] { gun };
            boss.phase1Objs = new[] { core };
            prefab?.Invoke();
            wave.SetActive(true);
        }

        /// <summary>
        /// What the play scene holds under a boss: the pool and a GameManager already past its
        /// start (its level is loaded).
        /// </summary>
        static void PlayScene()
        {
            // The manager is disabled before its object becomes active, so its Start and Update
            // never run.
            new GameObject("Pools").AddComponent<SpawnPool>();
            GameObject go = new GameObject("GameManager");
            go.SetActive(false);
            GameManager manager = go.AddComponent<GameManager>();
            manager.hud = go.AddComponent<MGCanvasHUD>();
            manager.enabled = false;
            go.SetActive(true);
        }

        static GameObject Child(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        static MGBaseModule Module(Transform parent, string name, float share)
        {
            GameObject go = Child(parent, name);
            MGBaseModule module = go.AddComponent<MGBaseModule>();
            module.boss = true;
            module.parentHealthShare = share;
            module.hitBox = go.AddComponent<BoxCollider2D>();
            module.healthBar = Child(go.transform, "HealthBar").AddComponent<MGProgressBar>();
            // The health bar's fill is an Image on the bar's own object.
            module.healthBar.imgFill = module.healthBar.gameObject.AddComponent<Image>();
            return module;
        }

        /// <summary>
        /// A player's bullet enters the module's trigger.
        /// </summary>
        static void Shoot(MGBaseModule module, float damage)
        {
            GameObject bullet = new GameObject("BullPlayer");
            // The bullet is tagged "bull" and carries a BulletController with the damage; the
            // message stands in for the physics contact that would call the module's trigger
            // handler.
            bullet.tag = "bull";
            bullet.AddComponent<BulletController>().damage = damage;
            module.gameObject.SendMessage("OnTriggerEnter2D", bullet.AddComponent<BoxCollider2D>());
        }
    }
}
