/*
 * Runs a helper drone that flies beside the player for a limited time and fires one of eight
 * weapon patterns chosen by typeMiniShip. Its strength comes from levelPower (0 to 10), which
 * indexes the per-type tables below. OnEnable works out the lifetime and power, then CheckState
 * maps power to one of five tiers and sets delays, damage and speeds; types 6 and 8 also start
 * their own firing loops there. Each frame, Update counts the life down, lerps the drone toward
 * its slot target and calls Shoot, which calls Fire once sec reaches shootDelay. Slot occupancy is
 * shared with other drones through GameManager.miniLeft and miniRight, which are cleared when a
 * drone expires or is disabled.
 */
using DG.Tweening;
using System.Collections;
using TwoDLaserPack;
using UnityEngine;
using UnityEngine.UI;

public class MiniShipController : MonoBehaviour {
    /// <summary>
    /// Selects the weapon branch in CheckState, Fire and Update; only 1 to 8 have branches, and 8
    /// has no case in Fire.
    /// </summary>
    public int typeMiniShip;
    /// <summary>
    /// Indexes the 11-entry tables directly, so it must stay within 0 to 10. OnEnable overwrites it
    /// from the item data before CheckState reads it.
    /// </summary>
    [Range(0, 10)]
    public int levelPower;
    /// <summary>
    /// 1 means the left slot and 2 the right slot; it decides which GameManager slot flag is
    /// cleared and which side Update follows. OnDisable resets it to 0.
    /// </summary>
    public int posOrder;
    /// <summary>
    /// Seconds left; Update subtracts deltaTime and starts the exit once it reaches 0.
    /// </summary>
    public float timeLife;

    public Image imgTimeLife;
    /// <summary>
    /// Follow points; Update lerps toward one of these according to posOrder, the player's x and
    /// whether the other slot is taken.
    /// </summary>
    public Transform targetLeft1, targetLeft2;
    public Transform targetRight1, targetRight2;
    private Transform mTrans;
    /// <summary>
    /// Layers that the CircleCasts and Raycasts test when they look for targets.
    /// </summary>
    public LayerMask maskCheck;
    public Transform playerTrans;

    [Header("Miniship 4")]
    public GameObject laserObj;
    public LineRenderer bulletLaser;
    /// <summary>
    /// Gap between damage ticks of the type 4 beam, set to 0.2 s in CheckState.
    /// </summary>
    WaitForSeconds waitLaseFire;

    [Header("Miniship 5")]
    public GameObject thunderObjLeft;
    public GameObject thunderObjRight;
    public LineRenderer lrThunderLeft;
    public LineRenderer lrThunderRight;
    public ThunderEffect thunderBulletLeft;
    public ThunderEffect thunderBulletRight;
    /// <summary>
    /// While true, Update redraws the matching bolt each frame from the drone to its target.
    /// </summary>
    bool isFireThunder1, isFireThunder2;
    GameObject targetEnemy;
    GameObject targetEnemy2;
    /// <summary>
    /// Horizontal offset of 0.3 that separates the left and right bolt origins when both fire.
    /// </summary>
    Vector3 posThunder;

    [Header("Miniship 6")]
    Vector3 posFireMini6;
    WaitForSeconds waitFrost;
    float speedFrost;
    float damageFrost;
    float shotDelayFrost;

    [Header("Miniship 7")]
    public DroneWings droneWings;
    float timeShield;
    private WaitForSeconds waitTurnFire;
    private Vector3 posFire;
    private Vector3 posFireSub;
    float damage;
    float speedFire;
    float shootDelay;
    /// <summary>
    /// Time gathered since the last Fire; it grows only in the unpaused, alive branch of Update,
    /// and Shoot resets it.
    /// </summary>
    float sec;
    /// <summary>
    /// Makes the pause exit (StopThunder and WaitHide) run only once per enable.
    /// </summary>
    bool isFly = false;

    [Header("Miniship 8")]
    public LineRenderer laser81;
    public LineRenderer laser82;
    public GameObject laserFire;
    public GameObject trailFx;
    /// <summary>
    /// Point that a type 8 drone flies to before it explodes on expiry.
    /// </summary>
    Vector3 posActiveBomb;
    /// <summary>
    /// Handle to the current type 8 laser loop; each loop pass stores a new handle so Update can
    /// stop whichever pass is running.
    /// </summary>
    Coroutine coroutineFire8;
    /// <summary>
    /// Makes the type 8 expiry sequence start only once, although the expiry block in Update runs
    /// every frame until the object is disabled.
    /// </summary>
    bool isFly8;

    float rotZ;
    /// <summary>
    /// Scaled damage for the type 8 final blast, applied to every enemy and stone.
    /// </summary>
    float damageDestroyEnemy, damageDestroyStone, damageDestroyBoss;

    WaitForSeconds nextFire;

    WaitForSeconds waitFire;
    State_Miniship stateMini;
    /// <summary>
    /// Local position captured at enable and restored on disable and on expiry.
    /// </summary>
    Vector3 savePosition;
    /// <summary>
    /// Makes the fly-away sound play only once per expiry.
    /// </summary>
    bool isSound;
    /// <summary>
    /// Each table has 11 entries, one per levelPower from 0 to 10; e.g. level 4 gives type 1 damage
    /// 3.5 and speed 27.
    /// </summary>
    float[] dmgBulletMini1 = new float[] { 2f, 2.5f, 3, 3, 3.5f, 3.5f, 4, 4, 4.5f, 4.5f, 5f };
    float[] speedBulletMini1 = new float[] { 23, 25, 27, 25, 27, 28, 30, 32, 33, 34, 35 };

    float[] dmgBulletMini2 = new float[] { 1.2f, 1.6f, 2, 2.5f, 3.5f, 4.5f, 5.5f, 6, 7, 7.5f, 8 };

    float[] dmgBulletMini3 = new float[] { 5, 8, 10, 10, 12, 14, 16, 18, 20, 22, 25f };
    float[] speedBulletMini3 = new float[] { 15, 17, 18, 18, 19, 20, 21, 22, 23, 24, 25 };

    float[] dmgBulletMini4 = new float[] { 1.3f, 2.6f, 3.3f, 6.5f, 10.5f, 13, 17, 21, 25, 29, 34 };

    float[] dmgBulletMini5 = new float[] { 8.5f, 12, 18, 30, 42, 54, 36, 42, 48, 54, 60 };

    float[] dmgBulletMini6 = new float[] { 2.76f, 3.6f, 6, 8.4f, 9, 9.6f, 10.2f, 10.8f, 12, 13.2f, 14.4f };
    float[] dmgFrostMini6 = new float[] { 1.2f, 2.4f, 3.6f, 5.4f, 7.8f, 9, 10.2f, 11.4f, 12.6f, 13.8f, 14.4f };

    float[] dmgBulletMini7 = new float[] { 4.94f, 6.6f, 8.8f, 9.9f, 11, 12.1f, 13.2f, 14.3f, 15.4f, 16.5f, 17.6f };

    float[] dmgBulletMini8 = new float[] { 4, 6, 8, 10, 12, 15, 18, 21, 24, 27, 30 };

    /// <summary>
    /// Beam width for type 4; besides setting the line width, it spaces the two side rays in
    /// FireLazeMini4.
    /// </summary>
    private float widthLaser = 0.2f;
    /// <summary>
    /// Full lifetime of the current enable, used as the denominator for the time bar fill.
    /// </summary>
    private float timeCurrent;
    /// <summary>
    /// Fraction of the remaining distance to the follow target covered each frame, e.g. 15%.
    /// </summary>
    private float speedMove = 0.15f;

    /// <summary>
    /// Results of the most recent left and right casts for type 5.
    /// </summary>
    RaycastHit2D hit, hit2;


    private void Awake() {
        // Caches the transform for the many position reads below.
        mTrans = transform;
    }

    /// <summary>
    /// Order matters: lifetime first, then the saved position, then levelPower from item data with
    /// overrides applied in sequence. PvP full skill is checked last, so it wins over the
    /// special-drone value. CheckState must run last because it reads the final levelPower.
    /// </summary>
    private void OnEnable() {
        isSound = false;
        timeLife = CalculatorDroneTime();
        isFly = false;
        savePosition = mTrans.localPosition;
        levelPower = Singleton<ItemManager>.Instance.GetPowerMiniShip(typeMiniShip);

        // Campaign level scene 0 without a special drone gets maximum power and a full bar; Update
        // never changes the fill in this mode, so the bar stays full.
        if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign && !ItemManager.isSpecialDrone) {
            levelPower = 10;
            imgTimeLife.fillAmount = 1;
        }

        // A saved power of 0 counts as "none", so the item value is kept.
        if (ItemManager.isSpecialDrone && Player.Instance.savePowerDrone != 0) {
            levelPower = Player.Instance.savePowerDrone;
        }

        isFly8 = false;
        // Forces maximum power regardless of the earlier branches.
        if (ItemManager.isPvpFullSkill) {
            levelPower = 10;
        }

        if (typeMiniShip == 8) {
            // Keeps the type 8 beam hidden until its first burst.
            laserFire.SetActive(false);
        }

        CheckState();
    }

    /// <summary>
    /// Stops every coroutine, including the endless type 6 frost loop and the type 8 laser loop. It
    /// then puts the drone back at its saved spot, frees its slot, and resets replaceTurn once both
    /// slots are free.
    /// </summary>
    private void OnDisable() {
        StopAllCoroutines();
        mTrans.localPosition = savePosition;
        if (posOrder == 1) {
            GameManager.Instance.miniLeft = 0;
        } else if (posOrder == 2) {
            GameManager.Instance.miniRight = 0;
        }
        posOrder = 0;

        if (GameManager.Instance.miniLeft == 0 && GameManager.Instance.miniRight == 0) {
            GameManager.Instance.replaceTurn = 0;
        }
    }

    /// <summary>
    /// Lifetime is the base value plus 2 s per card level; e.g. card level 3 gives LIFE_TIME_MINI +
    /// 6. PvP full skill ignores the card. It also stores the result in timeCurrent for the bar.
    /// </summary>
    public float CalculatorDroneTime() {
        float time = 0;
        int level = DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0);
        if (ItemManager.isPvpFullSkill) {
            level = 0;
        }
        time = SyncDataUtil.LIFE_TIME_MINI + 2 * level;
        timeCurrent = time;
        return time;
    }

    /// <summary>
    /// Tiers from levelPower: 0 to 2 give STATE1, 3 to 4 STATE2, 5 to 6 STATE3, 7 to 8 STATE4 and 9
    /// to 10 STATE5. The switch then fills the fields that the firing routines of the chosen type
    /// read.
    /// </summary>
    public void CheckState() {
        Debug.Log("CheckState");
        if (levelPower <= 2) {
            stateMini = State_Miniship.STATE1;
        } else if (levelPower > 2 && levelPower <= 4) {
            stateMini = State_Miniship.STATE2;
        } else if (levelPower > 4 && levelPower <= 6) {
            stateMini = State_Miniship.STATE3;
        } else if (levelPower > 6 && levelPower <= 8) {
            stateMini = State_Miniship.STATE4;
        } else if (levelPower > 8) {
            stateMini = State_Miniship.STATE5;
        }

        switch (typeMiniShip) {
            case 1:
                // Faster at higher power, e.g. level 6 gives 0.8 - 0.2 = 0.6 s between volleys.
                shootDelay = 0.8f - levelPower / 30f;
                speedFire = speedBulletMini1[levelPower];
                damage = dmgBulletMini1[levelPower];
                waitFire = new WaitForSeconds(0.01f);
                break;
            case 2:
                // At level 10, 1.3 - 0.5 = 0.8 s. Type 2 takes its bullet speed from the type 1
                // table.
                shootDelay = 1.3f - levelPower / 20f;
                speedFire = speedBulletMini1[levelPower];
                damage = dmgBulletMini2[levelPower];
                waitFire = new WaitForSeconds(0.1f);
                break;
            case 3:
                // At level 10, 2.5 - 0.5 = 2.0 s; waitFire is the gap between rockets within one
                // volley.
                shootDelay = 2.5f - levelPower / 20f;
                speedFire = speedBulletMini3[levelPower];
                damage = dmgBulletMini3[levelPower];
                waitFire = new WaitForSeconds(0.1f);
                break;
            case 4:
                // This is only the delay before the first beam. FireMiniShip4 replaces it with 5 -
                // level/10 as each burst starts, e.g. 4 s at level 10.
                shootDelay = 1f;
                damage = dmgBulletMini4[levelPower];
                // Beam width grows with power, e.g. 0.2 + 0.3 = 0.5 at level 10.
                widthLaser = 0.2f + 0.03f * levelPower;
                // Here waitFire is how long the beam stays visible in FireMiniShip4.
                waitFire = new WaitForSeconds(2.5f);

                bulletLaser.startWidth = widthLaser;
                bulletLaser.endWidth = widthLaser;
                waitLaseFire = new WaitForSeconds(0.2f);
                break;
            case 5:
                // At level 10, 2 - 0.5 = 1.5 s; waitFire is how long each bolt stays drawn.
                shootDelay = 2f - levelPower / 20f;
                damage = dmgBulletMini5[levelPower];
                waitFire = new WaitForSeconds(0.3f);
                posThunder.Set(0.3f, 0, 0);

                // Bolt width grows with power, e.g. 0.3 + 0.5 = 0.8 at level 10.
                lrThunderLeft.widthMultiplier = 0.3f + levelPower / 20f;
                lrThunderRight.widthMultiplier = 0.3f + levelPower / 20f;
                break;
            case 6:
                // At level 10, 2 - 0.5 = 1.5 s for the main shots; bullet speed 20 and frost speed
                // 22.
                shootDelay = 2f - levelPower * 0.05f;
                damage = dmgBulletMini6[levelPower];
                damageFrost = dmgFrostMini6[levelPower];
                speedFire = 15f + levelPower * 0.5f;
                speedFrost = 16f + levelPower * 0.6f;
                waitFire = new WaitForSeconds(0.1f);
                // At level 10, frost fires every 1 s. The frost loop started below runs apart from
                // Shoot and keeps going until the object is disabled.
                shotDelayFrost = 2f - levelPower * 0.1f;
                waitFrost = new WaitForSeconds(shotDelayFrost);
                StartCoroutine(FireFrostMini6());
                break;
            case 7:
                // At level 10, 2 - 1 = 1 s between volleys.
                shootDelay = 2f - levelPower * 0.1f;
                speedFire = 15f + levelPower * 0.5f;
                damage = dmgBulletMini7[levelPower];
                waitTurnFire = new WaitForSeconds(0.1f);
                // && binds tighter than ||, so wings appear in campaign level scene 0 or for any
                // special drone.
                if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign
                    || ItemManager.isSpecialDrone) {
                    ShowWings();
                }
                break;
            case 8:
                // No shootDelay is set because Fire has no type 8 case; StartFire8 drives all
                // firing.
                damage = dmgBulletMini8[levelPower];
                // Final blast damage scales up to double, e.g. level 10 gives 150 to enemies, 100
                // to stones and 2 + 2 = 4 for bosses.
                damageDestroyEnemy = 75 + (75 * (levelPower / 10f));
                damageDestroyStone = 50 + (50 * (levelPower / 10f));
                damageDestroyBoss = 2 + (2 * (levelPower / 10f));
                Debug.Log(damageDestroyEnemy);
                Debug.Log(damageDestroyStone);
                Debug.Log(damageDestroyBoss);
                // The beam object deals the damage itself, so the value is pushed into its
                // BulletDrone8.
                laserFire.GetComponent<BulletDrone8>().damage = damage;
                // Used first as the 2 s delay before the first beam; StartFire8 then replaces it
                // with 1 s as the beam duration.
                waitFire = new WaitForSeconds(2f);
                // Pause between beams, e.g. 1.5 - 0.5 = 1.0 s at level 10.
                nextFire = new WaitForSeconds(1.5f - levelPower / 20f);
                StartCoroutine(StartFire8());
                break;
        }
    }

    public void ShowWings() {
        StartCoroutine(WaitShowWings());
    }

    /// <summary>
    /// Shield length is 6 + 0.4 s per level, e.g. 10 s at level 10, passed to the wings 2 s after
    /// the call.
    /// </summary>
    IEnumerator WaitShowWings() {
        timeShield = 6 + levelPower * 0.4f;
        yield return new WaitForSeconds(2);
        droneWings.SetInfo(timeShield);
    }

    /// <summary>
    /// Two branches: once life runs out or the player dies, the drone leaves; otherwise it either
    /// flies off on pause or follows the player and shoots.
    /// </summary>
    private void Update() {
        timeLife -= Time.deltaTime;

        // This block repeats every frame until the object is disabled; isSound and isFly8 keep the
        // one-shot parts from repeating while type 8 is still moving.
        if (timeLife <= 0 || Player.Instance.isDie) {
            imgTimeLife.fillAmount = 0;
            // Type 8 frees its slot in DestroyMiniship8 instead, after the explosion.
            if (typeMiniShip != 8) {
                if (posOrder == 1) {
                    GameManager.Instance.miniLeft = 0;
                } else if (posOrder == 2) {
                    GameManager.Instance.miniRight = 0;
                }
            }

            if (typeMiniShip == 4) {
                laserObj.SetActive(false);
            }

            if (!isSound) {
                Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_FLY);
                isSound = true;
            }

            switch (typeMiniShip) {
                case 8:
                    if (!isFly8) {
                        // Stops the running laser pass so no beam fires during the exit.
                        StopCoroutine(coroutineFire8);
                        laserFire.SetActive(false);
                        // Same x and a random height between 4 and 5.
                        posActiveBomb.Set(mTrans.position.x, Random.Range(4f, 5f), 0);
                        // A drone already above y 1 explodes where it is; a lower one first flies
                        // up for 1 s with its trail shown.
                        if (mTrans.position.y > 1f) {
                            DestroyMiniship8();
                            gameObject.SetActive(false);
                        } else {
                            trailFx.SetActive(true);
                            mTrans.DOMove(posActiveBomb, 1f).SetEase(Ease.InOutQuart).OnComplete(() => {
                                DestroyMiniship8();
                                gameObject.SetActive(false);
                            });
                        }
                        isFly8 = true;
                    }
                    break;
                default:
                    // Other types show hit effects and vanish at once; OnDisable also restores the
                    // position and frees the slot.
                    BulletController.SpawnImpact("EffHitBull10", mTrans.position, Quaternion.identity, ImpactType.BulletImpact);
                    BulletController.SpawnImpact("EffHitBull7", mTrans.position, Quaternion.identity, ImpactType.BulletImpact);
                    mTrans.localPosition = savePosition;
                    gameObject.SetActive(false);
                    break;
            }
        } else {
            // Time bar shows the remaining share, e.g. 10 s left of 20 gives 0.5. Special drones
            // and campaign level scene 0 are left as they are.
            if (!ItemManager.isSpecialDrone) {
                if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign) {

                } else {
                    imgTimeLife.fillAmount = timeLife / timeCurrent;
                }
            }

            // On pause the drone tweens up toward y 1000 and WaitHide disables it after 2 s; isFly
            // keeps the stop-and-hide part to once.
            if (GameManager.state == GameManager.State.Pause) {
                mTrans.DOMoveY(1000, 2f).SetEase(Ease.InQuad);
                if (!isFly) {
                    if (typeMiniShip == 5) {
                        // Clears any drawn bolt so it does not hang in place while the drone flies
                        // away.
                        StopThunder();
                    }
                    StartCoroutine(WaitHide());
                    isFly = true;
                }
            } else {
                // A left drone moves to the right side when the player is past x -2.5, using
                // targetRight1 if the right slot is free and targetRight2 if not. The right drone
                // mirrors this at x 2.5.
                if(posOrder == 1) {
                    if(playerTrans.position.x < -2.5f) {
                        if (GameManager.Instance.miniRight == 0) {
                            mTrans.position = Vector3.Lerp(mTrans.position, targetRight1.position, speedMove);
                        } else {
                            mTrans.position = Vector3.Lerp(mTrans.position, targetRight2.position, speedMove);
                        }
                    } else {
                        mTrans.position = Vector3.Lerp(mTrans.position, targetLeft1.position, speedMove);
                    }
                } else if(posOrder == 2) {
                    if (playerTrans.position.x > 2.5f) {
                        if (GameManager.Instance.miniLeft == 0) {
                            mTrans.position = Vector3.Lerp(mTrans.position, targetLeft1.position, speedMove);
                        } else {
                            mTrans.position = Vector3.Lerp(mTrans.position, targetLeft2.position, speedMove);
                        }
                    } else {
                        mTrans.position = Vector3.Lerp(mTrans.position, targetRight1.position, speedMove);
                    }
                }

                // Gathered only while the drone is alive and unpaused, so pausing delays the next
                // shot.
                sec += Time.deltaTime;

                Shoot();

                // Keeps each bolt attached to its moving target; the left origin shifts left only
                // in twin mode. A lost target calls StopThunder, which clears both sides.
                if (isFireThunder1) {
                    if (targetEnemy != null) {
                        if (levelPower >= 6) {
                            thunderBulletLeft.Setup(mTrans.position - posThunder, targetEnemy.transform.position);
                        } else {
                            thunderBulletLeft.Setup(mTrans.position, targetEnemy.transform.position);
                        }
                    } else {
                        StopThunder();
                    }
                }
                if (isFireThunder2) {
                    if (targetEnemy2 != null) {
                        thunderBulletRight.Setup(mTrans.position + posThunder, targetEnemy2.transform.position);
                    } else {
                        StopThunder();
                    }
                }

            }
        }
    }

    /// <summary>
    /// Gives the pause fly-off tween 2 s before the drone is disabled.
    /// </summary>
    IEnumerator WaitHide() {
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fires only in the Playing state once sec reaches shootDelay, then resets sec; e.g. with
    /// shootDelay 0.6 at 60 fps that is about every 36 frames.
    /// </summary>
    void Shoot() {
        if (GameManager.state != GameManager.State.Playing)
            return;
        if (sec < shootDelay)
            return;
        Fire();
        sec = 0f;
    }

    /// <summary>
    /// Sends the shot to the routine for the current type; type 5 fires both bolts from level 6.
    /// </summary>
    void Fire() {
        switch (typeMiniShip) {
            case 1:
                StartCoroutine(FireMiniShip1());
                break;
            case 2:
                FireMiniShip2();
                break;
            case 3:
                StartCoroutine(FireMiniShip3());
                break;
            case 4:
                StartCoroutine(FireMiniShip4());
                break;
            case 5:
                if (levelPower >= 6) {
                    StartCoroutine(FireMiniShip5_Left());
                    StartCoroutine(FireMiniShip5_Right());
                } else {
                    StartCoroutine(FireMiniShip5_Left());
                }
                break;
            case 6:
                StartCoroutine(FireMiniShip6());
                break;
            case 7:
                StartCoroutine(FireMiniShip7());
                break;
        }
    }

    /// <summary>
    /// Bullet count grows with tier: 1, 2, 3, then two volleys of 2 for STATE4 and volleys of 1, 2
    /// and 2 for STATE5, 0.01 s apart. Offsets come in mirrored pairs. posFire is taken once, so
    /// later volleys start from where the first began.
    /// </summary>
    IEnumerator FireMiniShip1() {
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_1_2);
        switch (stateMini) {
            case State_Miniship.STATE1:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip1(posFire);
                break;
            case State_Miniship.STATE2:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                break;
            case State_Miniship.STATE3:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip1(posFire);
                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                break;
            case State_Miniship.STATE4:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                yield return waitFire;
                posFireSub.Set(-0.2f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                posFireSub.Set(0.2f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                break;
            case State_Miniship.STATE5:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip1(posFire);
                yield return waitFire;
                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                yield return waitFire;
                posFireSub.Set(-0.2f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                posFireSub.Set(0.2f, 0, 0);
                FireMiniShip1(posFire + posFireSub);
                break;
        }
    }

    private void FireMiniShip1(Vector3 posFire) {
        // Straight-up player bullet from the pool, with the type 1 damage and speed.
        BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, 0)));
        bullet.setBullMini(0, 8, damage, speedFire);
    }

    /// <summary>
    /// Spread shot in which rot is a z angle in degrees and pairs mirror each other. STATE5 fires
    /// six bullets, and its outer pair starts at the drone's own position without the 0.2 lift.
    /// </summary>
    private void FireMiniShip2() {
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_1_2);
        switch (stateMini) {
            case State_Miniship.STATE1:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                posFireSub.Set(-0.12f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -5f);
                posFireSub.Set(0.12f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 5f);
                break;
            case State_Miniship.STATE2:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip2(posFire, 0);
                posFireSub.Set(-0.12f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -6f);
                posFireSub.Set(0.12f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 6f);
                break;
            case State_Miniship.STATE3:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 0f);
                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 0f);
                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -6f);
                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 6f);
                break;
            case State_Miniship.STATE4:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip2(posFire, 0);
                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -3f);
                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 3f);
                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -6f);
                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 6f);
                break;
            case State_Miniship.STATE5:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 0f);
                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 0f);
                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -3.5f);
                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 3.5f);
                posFire = mTrans.position;
                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -7f);
                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 7f);
                break;
        }
    }

    private void FireMiniShip2(Vector3 posFire, float rot) {
        BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        bullet.setBullMini(1, 8, damage, speedFire);
    }

    /// <summary>
    /// Rockets fire one at a time with waitFire (0.1 s) between them, counting 1 to 5 by tier, and
    /// STATE1 waits before its only rocket. The position is read again before each rocket, so
    /// rockets follow the drone.
    /// </summary>
    IEnumerator FireMiniShip3() {

        switch (stateMini) {
            case State_Miniship.STATE1:
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                // getDir* can return null when nothing is in range; the rocket is still spawned.
                FireMiniShip3(posFire, 0f, getDirCenter());
                break;
            case State_Miniship.STATE2:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 0f, getDirCenter());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, -15f, getDirLeft());
                break;
            case State_Miniship.STATE3:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 0f, getDirCenter());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, -15f, getDirLeft());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 15f, getDirRight());
                break;
            case State_Miniship.STATE4:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 0f, getDirCenter());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, -10f, getDirLeft());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 10f, getDirRight());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 0, getDirCenter());
                break;
            case State_Miniship.STATE5:
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 0f, getDirCenter());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, -10f, getDirLeft());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 10f, getDirRight());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, -5f, getDirLeft());
                yield return waitFire;
                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip3(posFire, 5f, getDirRight());
                break;

        }
    }

    /// <summary>
    /// Homing rocket whose turn speed rises with power, e.g. 0.65 + 6/60 = 0.75 at level 6.
    /// </summary>
    private void FireMiniShip3(Vector3 posFire, float rot, Transform dir) {
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_3);
        BulletController bullet = PoolUtils.Spawn<BulletController>("RocketMiniShip", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        bullet.setBulletRocketMini(damage, speedFire, dir: dir, speedRotation: 0.65f + levelPower / 60f, 60, 15);
    }

    private Transform getDirRight() {
        // Sweeps a 7.2-radius circle 12.8 units upward from 1 unit right and returns the first
        // collider hit, or null.
        RaycastHit2D info = Physics2D.CircleCast(mTrans.position  + Vector3.right, 7.2f, mTrans.up, 12.8f, maskCheck);
        if (info.collider != null) {
            return info.collider.transform;
        }
        return null;
    }

    private Transform getDirCenter() {
        // Same sweep from the drone's centre.
        RaycastHit2D info = Physics2D.CircleCast(mTrans.position, 7.2f, mTrans.up, 12.8f, maskCheck);
        if (info.collider != null) {
            return info.collider.transform;
        }
        return null;
    }

    private Transform getDirLeft() {
        // Same sweep from 1 unit left.
        RaycastHit2D info = Physics2D.CircleCast(mTrans.position + Vector3.left, 7.2f, mTrans.up, 12.8f, maskCheck);
        if (info.collider != null) {
            return info.collider.transform;
        }
        return null;
    }

    /// <summary>
    /// A burst is a 1 s wind-up, then the beam shown for waitFire (2.5 s), while DmgFireMiniShip4
    /// deals damage every 0.2 s.
    /// </summary>
    IEnumerator FireMiniShip4() {
        // Later bursts wait longer than the first, e.g. 5 - 0.5 = 4.5 s at level 5. It is set at
        // once, so Shoot starts no second burst while this one runs.
        shootDelay = 5 - (levelPower / 10f);
        yield return new WaitForSeconds(1f);
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_4);
        laserObj.SetActive(true);
        StartCoroutine(DmgFireMiniShip4());
        yield return waitFire;
        laserObj.SetActive(false);
    }

    /// <summary>
    /// One tick of beam damage; it schedules itself again only while the beam is still active, so
    /// hiding the beam, here or on expiry in Update, ends the chain.
    /// </summary>
    IEnumerator DmgFireMiniShip4() {
        FireLazeMini4();
        yield return waitLaseFire;
        if (laserObj.activeInHierarchy) {
            StartCoroutine(DmgFireMiniShip4());
        }
    }

    /// <summary>
    /// Casts three parallel rays: the centre one from half a unit up and the two side ones from 1
    /// unit up, half a beam width apart. Only the first hit in that order takes damage, so each
    /// tick hurts one target.
    /// </summary>
    private void FireLazeMini4() {
        RaycastHit2D hit1 = Physics2D.Raycast(mTrans.position + Vector3.up / 2, mTrans.up, 12.8f, maskCheck);
        RaycastHit2D hit2 = Physics2D.Raycast(mTrans.position + new Vector3(-widthLaser / 2, 1, 0), mTrans.up, 12.8f, maskCheck);
        RaycastHit2D hit3 = Physics2D.Raycast(mTrans.position + new Vector3(widthLaser / 2, 1, 0), mTrans.up, 12.8f, maskCheck);

        float damageLaze = damage;
        if (hit1.collider != null) {
            Enemy enemy = hit1.collider.gameObject.GetComponent<Enemy>();
            Stone stone = hit1.collider.gameObject.GetComponent<Stone>();
            if (enemy != null)
                enemy.TakeDamageByLazer(damageLaze);
            if (stone != null)
                stone.TakeDamageByLaser(damageLaze);
        } else if (hit2.collider != null) {
            Enemy enemy = hit2.collider.gameObject.GetComponent<Enemy>();
            Stone stone = hit2.collider.gameObject.GetComponent<Stone>();
            if (enemy != null)
                enemy.TakeDamageByLazer(damageLaze);
            if (stone != null)
                stone.TakeDamageByLaser(damageLaze);
        } else if (hit3.collider != null) {
            Enemy enemy = hit3.collider.gameObject.GetComponent<Enemy>();
            Stone stone = hit3.collider.gameObject.GetComponent<Stone>();
            if (enemy != null)
                enemy.TakeDamageByLazer(damageLaze);
            if (stone != null)
                stone.TakeDamageByLaser(damageLaze);
        }
    }

    /// <summary>
    /// Sets the child LineBasedLaser, if there is one, to sub list 11 with an arc of -0.37 to 0.37.
    /// </summary>
    public void SetLevelLaze(bool sp = false) {
        LineBasedLaser lineBasedLaser = laserObj.GetComponentInChildren<LineBasedLaser>();
        if (lineBasedLaser != null) {
            lineBasedLaser.ActiveSubList(11);
            lineBasedLaser.SetArcY(-0.37f, 0.37f);
        }
    }

    /// <summary>
    /// In twin mode (level 6 and up) the sweep starts 1 unit left. A hit deals damage once, cut to
    /// an int (e.g. 8.5 becomes 8), and the bolt stays drawn for waitFire before StopThunder.
    /// </summary>
    IEnumerator FireMiniShip5_Left() {
        if (levelPower >= 6) {
            hit = Physics2D.CircleCast(mTrans.position + Vector3.left, 7.2f, mTrans.up, 12.8f, maskCheck);
        } else {
            hit = Physics2D.CircleCast(mTrans.position, 7.2f, mTrans.up, 12.8f, maskCheck);
        }

        if (hit.collider != null) {
            targetEnemy = hit.collider.gameObject;
            lrThunderLeft.positionCount = 2;
            thunderObjLeft.SetActive(true);

            if (targetEnemy.GetComponent<Enemy>() != null) {
                targetEnemy.GetComponent<Enemy>().TakeDame((int)damage);
            } else if (targetEnemy.GetComponent<Stone>() != null) {
                targetEnemy.GetComponent<Stone>().TakeDame((int)damage);
            }
            isFireThunder1 = true;
            Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_5);
        } else {
            targetEnemy = null;
        }
        yield return waitFire;
        StopThunder();
    }

    IEnumerator FireMiniShip5_Right() {
        // Right bolt, used only in twin mode, sweeping from 1 unit right; its damage is cut to an
        // int the same way.
        hit2 = Physics2D.CircleCast(mTrans.position + Vector3.right, 7.2f, mTrans.up, 12.8f, maskCheck);

        if (hit2.collider != null) {
            targetEnemy2 = hit2.collider.gameObject;
            lrThunderRight.positionCount = 2;
            thunderObjRight.SetActive(true);

            if (targetEnemy2.GetComponent<Enemy>() != null) {
                targetEnemy2.GetComponent<Enemy>().TakeDame((int)damage);
            } else if (targetEnemy2.GetComponent<Stone>() != null) {
                targetEnemy2.GetComponent<Stone>().TakeDame((int)damage);
            }
            isFireThunder2 = true;
            Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_5);
        } else {
            targetEnemy2 = null;
        }
        yield return waitFire;
        StopThunder();
    }

    /// <summary>
    /// Hides each active bolt and drops its flag so Update stops redrawing it; it acts on both
    /// sides whichever routine calls it.
    /// </summary>
    void StopThunder() {
        if (thunderObjLeft.activeInHierarchy) {
            lrThunderLeft.positionCount = 0;
            thunderObjLeft.SetActive(false);
            isFireThunder1 = false;
        }

        if (thunderObjRight.activeInHierarchy) {
            lrThunderRight.positionCount = 0;
            thunderObjRight.SetActive(false);
            isFireThunder2 = false;
        }
    }

    /// <summary>
    /// Lower tier values fire three homing shots at once and waitFire apart; higher ones wait first
    /// and fire five. The fifth shot reuses the fourth shot's position.
    /// </summary>
    IEnumerator FireMiniShip6() {

        if ((int)stateMini <= 2) {
            posFire = mTrans.position;
            FireMiniShip6(posFire, 0f, getDirCenter());
            yield return waitFire;
            posFire = mTrans.position;
            FireMiniShip6(posFire, 0f, getDirCenter());
            yield return waitFire;
            posFire = mTrans.position;
            FireMiniShip6(posFire, 0f, getDirCenter());
        } else {
            yield return waitFire;
            posFire = mTrans.position;
            FireMiniShip6(posFire, 0f, getDirCenter());
            yield return waitFire;
            posFire = mTrans.position;
            FireMiniShip6(posFire, 0f, getDirCenter());
            yield return waitFire;
            posFire = mTrans.position;
            FireMiniShip6(posFire, 0f, getDirCenter());
            yield return waitFire;
            posFire = mTrans.position;
            FireMiniShip6(posFire, 0f, getDirCenter());
            yield return waitFire;
            FireMiniShip6(posFire, 0f, getDirCenter());
        }
    }

    /// <summary>
    /// Endless loop: it waits shotDelayFrost, fires one frost shot or, at the higher tiers, a pair
    /// 0.4 apart, then starts itself again. It shares posFire and posFireSub with the main shots.
    /// </summary>
    private IEnumerator FireFrostMini6() {
        yield return waitFrost;

        if ((int)stateMini <= 3) {
            posFire = mTrans.position;
            FireFrost(posFire);
        } else {
            posFireSub.Set(0.2f, 0, 0);
            posFire = mTrans.position;
            FireFrost(posFire - posFireSub);
            posFire = mTrans.position;
            FireFrost(posFire + posFireSub);
            
        }
        StartCoroutine(FireFrostMini6());
    }

    private void FireMiniShip6(Vector3 posFire, float rot, Transform dir) {
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_FLY);
        BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(Vector3.zero));
        // Main type 6 bullet aimed at the target found by getDirCenter, which may be null.
        bullet.setBullMini(3, 8, damage, speedFire, dir: dir, 0);
    }

    private void FireFrost(Vector3 posFire) {
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_1_2);
        BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(Vector3.zero));
        // Frost bullet using the frost damage and speed instead of the main values.
        bullet.setBullMini(4, 8, damageFrost, speedFrost, null, cooldownFrost: 200);
    }

    /// <summary>
    /// Two shots, then one more for each tier threshold that stateMini reaches, up to five, each
    /// 0.1 s after the last from the drone's current position.
    /// </summary>
    IEnumerator FireMiniShip7() {

        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_7);
        yield return waitTurnFire;
        posFire = mTrans.position;
        FireMini7(posFire);

        yield return waitTurnFire;
        posFire = mTrans.position;
        FireMini7(posFire);

        if((int)stateMini >= 2) {
            yield return waitTurnFire;
            posFire = mTrans.position;
            FireMini7(posFire);
        }

        if ((int)stateMini >= 3) {
            yield return waitTurnFire;
            posFire = mTrans.position;
            FireMini7(posFire);
        }

        if ((int)stateMini >= 4) {
            yield return waitTurnFire;
            posFire = mTrans.position;
            FireMini7(posFire);
        }
    }

    private void FireMini7(Vector3 posFire) {
        BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(Vector3.zero));
        // Straight-up bullet with the type 7 damage and speed.
        bullet.setBullMini(5, 11, damage, speedFire, null, 101);
    }

    /// <summary>
    /// Waits the initial 2 s, then reuses waitFire as the 1 s beam length before starting the loop.
    /// </summary>
    IEnumerator StartFire8() {
        yield return waitFire;
        waitFire = new WaitForSeconds(1f);
        coroutineFire8 = StartCoroutine(FireMiniShip8());
    }

    /// <summary>
    /// Each pass waits nextFire, sets the beam width by tier (0.1 to 0.3), tilts the beam 5 degrees
    /// toward the player's side, shows it for 1 s and starts the next pass.
    /// </summary>
    IEnumerator FireMiniShip8() {
        yield return nextFire;
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_5);
        switch (stateMini) {
            case State_Miniship.STATE1:
                laser81.widthMultiplier = 0.1f;
                laser82.widthMultiplier = 0.1f;
                break;
            case State_Miniship.STATE2:
                laser81.widthMultiplier = 0.15f;
                laser82.widthMultiplier = 0.15f;
                break;
            case State_Miniship.STATE3:
                laser81.widthMultiplier = 0.2f;
                laser82.widthMultiplier = 0.2f;
                break;
            case State_Miniship.STATE4:
                laser81.widthMultiplier = 0.25f;
                laser82.widthMultiplier = 0.25f;
                break;
            case State_Miniship.STATE5:
                laser81.widthMultiplier = 0.3f;
                laser82.widthMultiplier = 0.3f;
                break;
        }

        // Negative z turns clockwise, so a drone left of the player angles its beam right, toward
        // the player.
        if(mTrans.position.x < playerTrans.position.x) {
            rotZ = -5;
        } else {
            rotZ = 5;
        }

        laserFire.transform.SetLocalEulerAnglesZ(rotZ);
        laserFire.SetActive(true);
        yield return waitFire;
        laserFire.SetActive(false);

        coroutineFire8 = StartCoroutine(FireMiniShip8());
    }

    /// <summary>
    /// Final type 8 blast: effects, camera shake and vibration. Outside boss-world and clan-boss
    /// modes it hits every Enemy and Stone in the scene with the power-scaled values, then frees
    /// the drone's slot.
    /// </summary>
    private void DestroyMiniship8() {
        BulletController.SpawnImpact("FxEnemyBombDestroy", mTrans.position, Quaternion.identity, ImpactType.BulletImpact);
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);
        UIGameplay.instance.mCamera.ShakeCamera();
        UIRewardAll.instance.Vibrate(1);

        if (!GameManager.Instance.isBossWorld && !GameManager.Instance.isClanBoss) {
            Enemy[] listEnemy = FindObjectsOfType<Enemy>();
            Stone[] listStone = FindObjectsOfType<Stone>();

            for (int i = 0; i < listEnemy.Length; i++) {
                listEnemy[i].TakeDamageByLazer(damageDestroyEnemy, damageDestroyBoss);
            }

            for (int i = 0; i < listStone.Length; i++) {
                listStone[i].TakeDamageByLaser(damageDestroyStone);
            }
        }

        trailFx.SetActive(false);
        if (posOrder == 1) {
            GameManager.Instance.miniLeft = 0;
        } else if (posOrder == 2) {
            GameManager.Instance.miniRight = 0;
        }
    }
}
