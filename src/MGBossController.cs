/*
 * Runs a multi-part boss. The boss's child modules are grouped into three phases, and the
 * controller shares one health pool among them and picks which attack animation plays next. Awake
 * wires up child components and builds the per-phase module tables. Start then builds the
 * per-phase shot lists, scales and distributes health, applies the stat multipliers, and starts a
 * once-per-second tick for the "angry" ramp. Module deaths arrive through OnChildDie, which prunes
 * the shot lists, plays animations, and advances the phase once every module of the current phase
 * is dead. Update can also advance the phase on a timer. Stun saves and later restores animator
 * speeds, spins and particles, and death breaks the listed pieces into physics fragments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using PathologicalGames;

public class MGBossController : MGBaseModule
{
	[Header ("[ BOSS CONTROLLER ]")]
	public int [] phaseShots = new int[]{ 1, 1, 1 };
	public Transform pongScaleT;
	public UnityEvent onShieldDown;
	public MGBossMovePong mgBossMovePong;
	public bool actionsEnabled = true;
	public float pongOffsetY = 5f;
	public float pongScale = 0.5f;
	public GameObject shieldPrefab;
	public Transform shieldContainer;
	public MGShield shield;
	public bool useRandomShot = true;
	public bool modulesCanDie = true;
	public MGBoss_Disc bossDisc;
	/// <summary>
	/// Start multiplies hp by this before distributing it, unless health was already set by a
	/// Multi_/SetHP_ call. When modulesCanDie is false, Start forces it to 1.
	/// </summary>
	private float hpMult = 1.8f;
	public float [] expTorque = new float[]{ 2, 3 };
	public float expForce = 4;
	public float switchShotChance = 0.25f;
	private bool preStun_usingBeam;
	private float preStun_miniMoveMult;
	public AudioClip acStunStart;
	public AudioSource asStunned;
	private DG.Tweening.Tween twnAsStunned;
	public GameObject [] activateOnStunned;
	public GameObject [] deactivateOnStunned;
	public ParticleSystem [] psStunned;
	public ParticleSystem [] psLife;
	public MGSimpleSpawner mainSpawner;
	public bool hideHealthBars;
	public float angryIncrAnim = 0.01f;
	public float angryIncrBullet = 0.01f;
	/// <summary>
	/// ChangePhase starts the angry ramp when it enters a phase flagged here, but only if no ramp
	/// is already running.
	/// </summary>
	public bool [] phaseAngry = new bool[3];
	public static MGBossController instance;
	/// <summary>
	/// Extra speed added on top of animSpeedMult. While it is above zero, PerSecond reapplies the
	/// multipliers and then raises it by angryIncrAnim every second.
	/// </summary>
	private float curAngryRateAnim = 0;
	private float curAngryRateBullet = 0;
	public MGCloaking cloak;
	public SpriteRenderer [] removeMaskOnDes;
	private bool disablePrevPhasesFlashes = true;
	private UbhBaseShot [] baseShots;
	public float expGrav;
	/// <summary>
	/// Seconds left in the current phase. -1 means no timer. Example: at 0.01 left with frames of
	/// 0.02s, one frame takes it to -0.01, and the next frame sets -1 and moves to the next phase.
	/// </summary>
	public float curPhaseDur = -1;
	public Text txtPhaseTimer;
	public AudioSource asIntro;
	public AudioSource asShotSwitch;
	public AudioSource asShotSwitchBack;
	/// <summary>
	/// This and the other ori* fields hold base values captured on the first SetAnimSpeedMult call.
	/// A value of zero means "not captured yet", so the base is read again on every call until it
	/// is nonzero.
	/// </summary>
	private float oriAnimSpeed;
	private float oriMoveDurMult;
	private float oriJumpDur;
	private AudioSource [] audioSources;
	private BossMinimove miniMove;
	private float oriRotSpeed;
	private float oriNonLerp;
	private UbhShotCtrl [] shotCtrls;
	private MGAnimGroup [] animGrps;
	private MGAnimFire [] animFires;
	/// <summary>
	/// Starting pitch of each boss audio source, recorded once so later pitch changes always scale
	/// from it rather than compounding.
	/// </summary>
	private Dictionary<AudioSource, float> oriPitch;
	private Dictionary<UbhShotCtrl.ShotInfo, float> shotCtrlInfoADlayOri = new Dictionary<UbhShotCtrl.ShotInfo, float> ();
	/// <summary>
	/// Uses -1 as "not captured" because a rotation duration is only read when a nonzero spdMult is
	/// passed.
	/// </summary>
	private float oriDiscRotDur = -1;
	public float [] jumpRate = new float[3];
	/// <summary>
	/// Every phase module keyed by moduleId. InitPhaseObjects fills it, and Multi_SetBossData looks
	/// modules up in it.
	/// </summary>
	public Dictionary<string, MGBaseModule> allModules = new Dictionary<string, MGBaseModule> ();
	/// <summary>
	/// List index equals phase number. InitPhaseObjects builds it from phase0Objs..phase2Objs.
	/// </summary>
	public List<MGBaseModule[]> phaseObjects = new List<MGBaseModule[]> ();
	public List<GameObject[]> phaseOnlyObjects = new List<GameObject[]> ();
	[Tooltip ("Delay shot cycles before these shot got included.")]
	public MGArrayInt [] phaseShotDelay;
	[Tooltip ("Shot type got excluded after a number of shots. 0 means unlimited.")]
	public MGArrayInt [] phaseShotLimit;
	[Tooltip ("The gap (in cycles) between each time these shot get fired.")]
	public MGArrayInt [] phaseShotGap;
	/// <summary>
	/// Working countdown copy of phaseShotGap, made in Awake. InitPhaseShotRandom decrements it and
	/// reloads it from phaseShotGap, so the Inspector values stay the reload source. phaseShotDelay
	/// and phaseShotLimit have no copy and are consumed in place.
	/// </summary>
	private MGArrayInt [] curPhaseShotGap;
	public float [] phaseDuration;
	public float curPhaseDurTotal;
	/// <summary>
	/// Shot indices whose limit reached zero during the current pool rebuild. They are removed from
	/// listPhaseShots only after the loop, because the list cannot change while it is being
	/// enumerated.
	/// </summary>
	private List<int> expiredPhaseShots = new List<int> ();
	public int minMainShotCount = 3;
	public float enableShotDelay = 5f;
	public List<PrefabPool> objsToPool = new List<PrefabPool> ();
	private bool isMultiHpSet;
	/// <summary>
	/// For each phase, shot indices held out of the random pool. DelayEnableShot removes entries
	/// after a module dies.
	/// </summary>
	public List<MGListInt> tmpDisabledShots = new List<MGListInt> ();
	private bool initedTDS;
	[HideInInspector]
	public int mainShotCount;
	/// <summary>
	/// For each phase, the shot indices still usable. The list shrinks when a shot's limit runs out
	/// or when every module tied to a shot has died.
	/// </summary>
	public List<int>[] listPhaseShots;
	/// <summary>
	/// For each phase, maps a shot index to the modules whose death disables it. The shot leaves
	/// listPhaseShots only when its list here is empty.
	/// </summary>
	public Dictionary<int, List<MGBaseModule>>[] listPhaseShotModules;
	private string currentShotTypeName;
	private int currentShotTypeIndex;
	public Transform shakeOnceTarget;
	private Tween twnShakeOnce;
	public List<List<MGBaseModule>> phaseMainShots = new List<List<MGBaseModule>> ();
	/// <summary>
	/// Modules flagged as jumpers. When a death empties this list, jumping is disabled.
	/// </summary>
	private List<MGBaseModule> jumpers;
	[HideInInspector]
	public List<MGBaseModule> shieldGens;
	public Animator anim;
	public Animator [] anims;
	public MGSpin [] mGSpins;
	[HideInInspector]
	public UbhShotCtrl [] allShotCtrls;
	public MGLaserMatrix [] allLaserMatrixes;
	public bool [] flyAwayPhases;
	public MGBossFlyAway objFlyAway;
	public GameObject objDialog;
	[Header ("STAT MULT")]
	[Tooltip ("Dynamic values that will modify maxHP, bullet speed, animation speed of each component")]
	public float healthMult = 1f;
	public float bulletSpeedMult = 1f;
	public float animSpeedMult = 1f;

	public int currentPhase;
	public MGBaseModule[] phase0Objs;
	public MGBaseModule[] phase1Objs;
	public MGBaseModule[] phase2Objs;
	public GameObject[] phase0OnlyObjs;
	public GameObject[] phase1OnlyObjs;
	public GameObject[] phase2OnlyObjs;
	public GameObject[] deadExpPieces;
	public Transform explosionCenter;
	public ParticleSystem effectDeadExplosion;
	public GameObject prefabDeadExplosion;
	[HideInInspector]
	public MGBossMove mgBossMove;
	[HideInInspector]
	public MGAnimEvent animEvent;
	[HideInInspector]
	public MGSpawner[] spawners;
	[Space]
	public bool isUsingBeam;
	public bool isJumping;

	public List<int> phaseShotRandom;
	public bool manualMainShot;
	/// <summary>
	/// The setter pushes the same flag to every child module, so the boss and its parts never
	/// disagree about taking damage.
	/// </summary>
	public bool canTakeDamage
	{
		get{ return enableDamage; }
		set
		{
			enableDamage = value;

			foreach (MGBaseModule module in childModules) {
				module.enableDamage = value;
			}
		}
	}

	/// <summary>
	/// Only sets the starting rate, or zero. The speeds change on the next PerSecond tick.
	/// </summary>
	public void SetAngry(bool isOn)
	{
		curAngryRateAnim = !isOn ? 0f : angryIncrAnim;
		curAngryRateBullet = !isOn ? 0f : angryIncrBullet;
	}

	/// <summary>
	/// Runs once a second by starting a fresh copy of itself after each wait. Example with
	/// angryIncrAnim 0.01 and animSpeedMult 1: the first tick applies 1.01 and raises the rate to
	/// 0.02, so the next tick applies 1.02.
	/// </summary>
	IEnumerator PerSecond()
	{
		if (curAngryRateAnim > 0f) {
			SetAnimSpeedMult (0);
			SetBulletSpeedMult (-1);
			curAngryRateAnim += angryIncrAnim;
			curAngryRateBullet += angryIncrBullet;
		}

		yield return new WaitForSeconds(1);

		StartCoroutine (PerSecond ());
	}

	/// <summary>
	/// The default arguments mean "keep the stored multiplier", so this just reapplies healthMult,
	/// bulletSpeedMult and animSpeedMult to all children.
	/// </summary>
	public void ApplyStatMult()
	{
		SetHPMult (0);
		SetBulletSpeedMult (-1);
		SetAnimSpeedMult (0);
	}

	/// <summary>
	/// A mult of 0 or less keeps healthMult. After scaling each child, the controller's own maxHp
	/// and hp become the sums of the children's values. Spawners receive the same multiplier.
	/// </summary>
	public void SetHPMult(float mult = 0)
	{
		if (mult > 0) {
			healthMult = mult;
		}

		float maxHp_ = 0;
		float hp_ = 0;

		foreach (MGBaseModule module in childModules) {
			module.SetHealthMult (healthMult);
			maxHp_ += module.maxHp;
			hp_ += module.hp;
		}

		maxHp = maxHp_;
		hp = hp_;

		foreach (MGSpawner spawner in spawners) {
			spawner.healthMult = healthMult;
		}
	}

	/// <summary>
	/// Unlike the other setters, 0 is accepted here and only negative values keep the stored
	/// multiplier. Shots are found once, including inactive ones, and then cached.
	/// </summary>
	public void SetBulletSpeedMult(float spdMult = -1)
	{
		if (spdMult >= 0) {
			bulletSpeedMult = spdMult;
		}

		if (baseShots == null || baseShots.Length == 0) {
			baseShots = GetComponentsInChildren<UbhBaseShot> (true);
		}

		float spdMultCombined = bulletSpeedMult + curAngryRateBullet;

		foreach (UbhBaseShot baseShot in baseShots) {
			baseShot.SetSpeedMult(spdMultCombined);
		}
	}

	/// <summary>
	/// A spdMult of 0 or less keeps animSpeedMult. The combined speed (multiplier plus angry rate)
	/// scales animators, shot delays, movement timing, audio pitch and mini-move rotation.
	/// </summary>
	public void SetAnimSpeedMult(float spdMult = 0)
	{
		if (spdMult > 0) {
			animSpeedMult = spdMult;
		}

		if (oriAnimSpeed == 0) {
			oriAnimSpeed = anim.speed;
		}

		float spdMultCombined = animSpeedMult + curAngryRateAnim;

		foreach (Animator anim in anims) {
			anim.speed = oriAnimSpeed * spdMultCombined;
		}

		if (shotCtrls == null || shotCtrls.Length == 0) {
			shotCtrls = GetComponentsInChildren<UbhShotCtrl> ();
		}

		// Faster means shorter delays. A combined speed of 1.25 gives 0.75, and 2.5 would give
		// -0.5, which is clamped up to 0.001.
		float shotDelayMultApplied = Mathf.Clamp(2 - spdMultCombined, 0.001f, 999f);

		foreach (UbhShotCtrl shotCtrl in allShotCtrls) {
			shotCtrl.shotDelayMult = shotDelayMultApplied;
		}

		foreach (MGLaserMatrix laserMatrix in allLaserMatrixes) {
			laserMatrix.timeMult = shotDelayMultApplied;
		}

		if (animGrps == null || animGrps.Length == 0) {
			animGrps = GetComponentsInChildren<MGAnimGroup> ();
		}

		foreach (MGAnimGroup animGrp in animGrps) {
			animGrp.shotDelayMult = shotDelayMultApplied;
		}

		if (animFires == null || animFires.Length == 0) {
			animFires = GetComponentsInChildren<MGAnimFire> ();
		}

		foreach (MGAnimFire animFire in animFires) {
			animFire.shotDelayMult = shotDelayMultApplied;
		}

		if (bossMove == null) {
			bossMove = GetComponentInChildren<BossMove> (true);
		}

		if (oriMoveDurMult == 0) {
			oriMoveDurMult = bossMove.moveDurMult;
		}

		// Example: base 1 with a combined speed of 1.2 gives 0.8. The result never goes below 0.5.
		bossMove.moveDurMult = Mathf.Clamp (1f + oriMoveDurMult - spdMultCombined, 0.5f, 999f);

		if (mgBossMove == null) {
			mgBossMove = GetComponentInChildren<MGBossMove> (true);
		}

		if (oriJumpDur == 0) {
			oriJumpDur = mgBossMove.jumpDuration;
		}

		// Jump time follows the same factor as move duration, so jumps speed up together with
		// moves.
		mgBossMove.jumpDuration = oriJumpDur *  bossMove.moveDurMult;

		// On the first pass every source is also routed to the sound-effects mixer group.
		if (audioSources == null || audioSources.Length == 0) {
			audioSources = GetComponentsInChildren<AudioSource> (true);
			oriPitch = new Dictionary<AudioSource, float> ();
			foreach (AudioSource source in audioSources) {
				source.outputAudioMixerGroup = SoundManager.instance.mixerGroupSFX;
				oriPitch [source] = source.pitch;
			}
		}

		foreach (AudioSource source in audioSources) {
			source.pitch = oriPitch [source] * spdMultCombined;
		}

		if (miniMove == null) {
			miniMove = GetComponentInChildren<BossMinimove> ();
		}

		if (miniMove != null) {
			if (oriRotSpeed == 0) {
				oriRotSpeed = miniMove.rotSpeed;
			}

			miniMove.rotSpeed = oriRotSpeed * spdMultCombined;

			if (oriNonLerp == 0) {
				oriNonLerp = miniMove.nonLerpDegPerSec;
			}

			miniMove.nonLerpDegPerSec = oriNonLerp * spdMultCombined;
		}

		// Only runs when a nonzero spdMult is passed explicitly, and divides by that raw argument
		// rather than the combined speed. The calls from PerSecond and ApplyStatMult pass 0 and
		// leave the disc alone. Example: spdMult 2 halves the base duration.
		if (bossDisc != null && spdMult != 0) {
			if (oriDiscRotDur < 0) {
				oriDiscRotDur = bossDisc.rotDuration;
			}

			bossDisc.rotDuration = oriDiscRotDur / spdMult;
		}
	}

	/// <summary>
	/// Treats the current hp as the new max. Each module with a positive share that is not
	/// max-fixed (or every such module when forced) gets hp × share. Example: hp 1000 and share
	/// 0.25 gives 250. Modules with a zero share keep their values.
	/// </summary>
	public void DistributeHealth(bool forced = false)
	{
		Debug.Log ("DISTRIBUTE HEALTH; forced: " + forced);

		maxHp = hp;

		foreach (MGBaseModule module in childModules) {
			if (!module.isMaxHPFixed || forced) {
				if (module.parentHealthShare > 0) {
					module.maxHp = hp * module.parentHealthShare;
					module.hp = module.maxHp;
					Debug.Log ("Distribute health: " + module.name + ": " + module.hp);
				}
			}
		}
	}

	/// <summary>
	/// Expects a "modules" object keyed by child paths under the parent transform, each with an
	/// "hp" share, plus top-level "hp", "anim" and "bullet" numbers. A key that names no child
	/// makes Find return null, and the following call throws. The multipliers are only stored here
	/// and take effect on the next ApplyStatMult or Set…Mult call.
	/// </summary>
	public void ApplyConfig(string config)
	{
		JsonData jsonData = LitJson.JsonMapper.ToObject (config);

		for (int i = 0; i < jsonData ["modules"].Count; i++) {
			var key = jsonData ["modules"].GetKeyByIndex (i);
			MGBaseModule module = transform.parent.Find (key).GetComponent<MGBaseModule> ();
			module.parentHealthShare = jsonData ["modules"] [key] ["hp"].ToFloat ();
		}

		DistributeHealth ();

		healthMult = jsonData ["hp"].ToFloat ();
		animSpeedMult = jsonData ["anim"].ToFloat ();
		bulletSpeedMult = jsonData ["bullet"].ToFloat ();
	}

	/// <summary>
	/// Looks up each module by moduleId in allModules, so an id missing from that table throws.
	/// </summary>
	public void Multi_SetBossData(MGBossData bData)
	{
		hp = maxHp = bData.totalHP;

		DistributeHealth ();

		foreach (MGModuleData moduleData in bData.moduleDatas) {
			allModules [moduleData.id].Multi_SetModuleData (moduleData);
		}
	}

	/// <summary>
	/// currentHP is matched to childModules by position. If it is shorter, the remaining modules
	/// keep their distributed health. Setting isMultiHpSet stops Start from rescaling health
	/// afterwards.
	/// </summary>
	public void Multi_SetBossHP(long totalHP, long[] currentHP)
	{
		hp = maxHp = totalHP;

		DistributeHealth ();

		for (int i = 0; i < childModules.Length; i++) {
			if (currentHP.Length > i) {
				childModules [i].health = currentHP [i];
				childModules [i].damageTaken = 0;
			}
		}

		isMultiHpSet = true;
	}

	/// <summary>
	/// The array order matches childModules, the same order Multi_SetBossHP reads.
	/// </summary>
	public long [] Multi_GetDamageTaken()
	{
		long[] damageTaken = new long[childModules.Length];

		for (int i = 0; i < childModules.Length; i++) {
			damageTaken [i] = (long) childModules [i].damageTaken;
		}

		return damageTaken;
	}

	public long [] Multi_GetBossHP()
	{
		long[] hps = new long[childModules.Length];

		for (int i = 0; i < childModules.Length; i++) {
			hps [i] = (long) childModules [i].hp;
		}

		return hps;
	}

	/// <summary>
	/// Derives each module's share from its current hp. Example: 300 and 700 give 0.300 and 0.700.
	/// If every module is at 0 hp, each share becomes 0/0 = NaN.
	/// </summary>
	public void DebugSetHealthShare()
	{
		float totalHp = 0;

		foreach (MGBaseModule module in childModules) {
			totalHp += module.hp;
		}

		Debug.Log ("HEALTH SHARE: TOTAL HP: " + totalHp);

		foreach (MGBaseModule module in childModules) {
			module.parentHealthShare = module.hp / totalHp;
			Debug.Log (module.name + ": " + module.parentHealthShare.ToString ("F3"));
		}

		hp = totalHp;
		maxHp = totalHp;
	}

	/// <summary>
	/// Rebuilds the draw pool for the current phase. Index 0 is never added. A gap counter above
	/// zero is decremented and the shot skipped; at zero it is reloaded and the shot allowed. With
	/// gap 2 and the counter starting at 2, the shot is skipped, skipped, allowed, skipped,
	/// skipped, allowed. A delay is consumed in place until it reaches zero.
	/// </summary>
	public void InitPhaseShotRandom()
	{
		expiredPhaseShots.Clear ();

		phaseShotRandom = new List<int> ();

		bool skipRandomAdd;

		foreach (int listPhaseShotIndex in listPhaseShots [currentPhase]) {
			if (listPhaseShotIndex != 0) {
				skipRandomAdd = false;
				if (currentPhase < phaseShotGap.Length && listPhaseShotIndex < phaseShotGap [currentPhase].array.Length) {
					if (curPhaseShotGap [currentPhase].array[listPhaseShotIndex] > 0) {
						curPhaseShotGap [currentPhase].array[listPhaseShotIndex]--;
						skipRandomAdd = true;
					} else {
						curPhaseShotGap [currentPhase].array[listPhaseShotIndex] = phaseShotGap [currentPhase].array[listPhaseShotIndex];
					}
				}

				if (currentPhase < phaseShotDelay.Length && listPhaseShotIndex < phaseShotDelay [currentPhase].array.Length && phaseShotDelay [currentPhase].array[listPhaseShotIndex] > 0) {
					phaseShotDelay [currentPhase].array[listPhaseShotIndex]--;
					skipRandomAdd = true;
				}

				if (!skipRandomAdd) {
					// Limits count only the rebuilds that include the shot. With limit 2, the shot
					// is included twice, and on the second time it is marked expired while still
					// entering this pool.
					if (currentPhase < phaseShotLimit.Length && listPhaseShotIndex < phaseShotLimit [currentPhase].array.Length && phaseShotLimit [currentPhase].array[listPhaseShotIndex] > 0) {
						phaseShotLimit [currentPhase].array[listPhaseShotIndex]--;
						if (phaseShotLimit [currentPhase].array[listPhaseShotIndex] == 0) {
							expiredPhaseShots.Add (listPhaseShotIndex);
						}
					}

					// Holds back the shot tied to the main spawner for this phase while any of
					// that spawner's ships are still alive.
					if (!skipRandomAdd && mainSpawner != null && mainSpawner.spawnPhaseShot.Length == 2 &&
						mainSpawner.spawnPhaseShot [0] == currentPhase && mainSpawner.spawnPhaseShot [1] == listPhaseShotIndex &&
						mainSpawner.GetAliveShipCount () != 0) {
						skipRandomAdd = true;
					}

					if (!skipRandomAdd) {
						phaseShotRandom.Add (listPhaseShotIndex);
					}
				}
			}
		}

		foreach (int expiredShotIndex in expiredPhaseShots) {
			listPhaseShots [currentPhase].Remove (expiredShotIndex);
		}

		FilterTmpDisabledShots ();
	}

	/// <summary>
	/// Relies on InitTmpDisabledShots having created an entry for the current phase.
	/// </summary>
	public void FilterTmpDisabledShots()
	{
		if (phaseShotRandom != null) {
			foreach (int disableIndex in tmpDisabledShots[currentPhase].array) {
				if (phaseShotRandom.Contains (disableIndex)) {
					phaseShotRandom.Remove (disableIndex);
				}
			}
		}
	}

	/// <summary>
	/// Draws without replacement, refills the pool when it is empty, and returns -1 if the refill
	/// is still empty. In sequential mode the drawn index was already removed, so IndexOf usually
	/// returns -1 and the first remaining entry is taken. Example: pool [1,2,3] yields 1, then 2,
	/// then 3.
	/// </summary>
	public int GetNextShotIndex()
	{
		int i = 0;

		if (phaseShotRandom == null || phaseShotRandom.Count == 0) {
			InitPhaseShotRandom ();
		}

		if (phaseShotRandom.Count == 0) {
			return -1;
		}

		int index = 0;

		if (useRandomShot) {
			index = UnityEngine.Random.Range (0, phaseShotRandom.Count);
		} else {
			index = phaseShotRandom.IndexOf (currentShotTypeIndex);

			if (index >= 0 && index < phaseShotRandom.Count - 1) {
				index++;
			} else {
				index = 0;
			}
		}

		i = phaseShotRandom[index];
		phaseShotRandom.RemoveAt (index);

		return i;
	}

	/// <summary>
	/// Every Awake overwrites the static instance, so the last boss to wake is the one it points
	/// to.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();

		instance = this;

		// A shield is created only when none is assigned. It takes the container's layer and tag
		// so it collides like the container does.
		if (shield == null && shieldPrefab != null && shieldContainer != null) {
			shield = Instantiate (shieldPrefab).GetComponent<MGShield>();
			shield.transform.SetParent (shieldContainer);
			shield.transform.ZeroToParent ();
			shield.gameObject.layer = shieldContainer.gameObject.layer;
			shield.gameObject.tag = shieldContainer.gameObject.tag;
		}

		curPhaseShotGap = new MGArrayInt [phaseShotGap.Length];

		for (int i = 0; i < phaseShotGap.Length; i++) {
			if (phaseShotGap [i] != null) {
				curPhaseShotGap [i] = new MGArrayInt ();
				curPhaseShotGap [i].array = new int[phaseShotGap [i].array.Length];

				for (int j = 0; j < phaseShotGap [i].array.Length; j++) {
					curPhaseShotGap [i].array [j] = phaseShotGap [i].array [j];
				}
			}
		}

		InitTmpDisabledShots ();

		// The death explosion is created up front and placed beside the animator, ready for
		// ObjBossDes to switch on.
		if (effectDeadExplosion == null && prefabDeadExplosion != null) {
			effectDeadExplosion = Instantiate (prefabDeadExplosion).GetComponent<ParticleSystem> ();
			effectDeadExplosion.transform.SetParent (anim.transform.parent);
			effectDeadExplosion.transform.position = anim.transform.position;
		}

		anims = GetComponentsInChildren<Animator> (true);
		mGSpins = GetComponentsInChildren<MGSpin> (true);

		if (mgBossMove == null) {
			mgBossMove = GetComponentInChildren<MGBossMove> (true);
		}

		if (mgBossMove != null) {
			mgBossMove.owner = this;

			if (mgBossMove.miniMove == null) {
				mgBossMove.miniMove = GetComponentInChildren<BossMinimove> ();
			}
		}

		if (animEvent == null) {
			animEvent = GetComponentInChildren<MGAnimEvent> (true);
		}

		foreach (MGAnimEvent animEvt in GetComponentsInChildren<MGAnimEvent>(true)) {
			animEvt.owner = this;
		}

		spawners = GetComponentsInChildren<MGSpawner> (true);

		foreach (MGSpawner spawner in spawners) {
			spawner.owner = this;
		}

		allShotCtrls = GetComponentsInChildren<UbhShotCtrl> (true);
		allLaserMatrixes = GetComponentsInChildren<MGLaserMatrix> (true);

		InitPhaseObjects ();
	}

	/// <summary>
	/// Modules without an id get a running index counted across all phases. Example: with three
	/// phase-0 modules, the first phase-1 module becomes "3". A duplicate id makes Dictionary.Add
	/// throw, and a null phase array fails the loop.
	/// </summary>
	public void InitPhaseObjects()
	{
		phaseObjects = new List<MGBaseModule[]> ();
		phaseOnlyObjects = new List<GameObject[]> ();
		allModules = new Dictionary<string, MGBaseModule> ();

		phaseObjects.Add (phase0Objs);
		phaseObjects.Add (phase1Objs);
		phaseObjects.Add (phase2Objs);

		phaseOnlyObjects.Add (phase0OnlyObjs);
		phaseOnlyObjects.Add (phase1OnlyObjs);
		phaseOnlyObjects.Add (phase2OnlyObjs);

		int moduleIndex = 0;
		int phaseIndex = 0;

		foreach (MGBaseModule [] objsInPhase in phaseObjects) {
			foreach (MGBaseModule module in objsInPhase) {
				if (string.IsNullOrEmpty (module.moduleId)) {
					module.moduleId = string.Empty + moduleIndex;
				}

				module.myPhase = phaseIndex;

				allModules.Add (module.moduleId, module);

				moduleIndex++;
			}

			phaseIndex++;
		}

		foreach (MGBaseModule module in allModules.Values) {
			// The controller itself is skipped, so its own health bar and canDie stay as they are.
			if (module != this) {
				if (hideHealthBars) {
					module.healthBar.gameObject.SetActive (false);
				}

				module.canDie = modulesCanDie;
			}
		}
	}

	/// <summary>
	/// Only relevant when modules cannot die. The boss is then destroyed once its pooled hp reaches
	/// zero.
	/// </summary>
	public void OnModuleGetHit(MGBaseModule module)
	{
		if (modulesCanDie == false && hp <= 0) {
			BossDes ();
		}
	}

	/// <summary>
	/// Only phases before the current one are switched off. The current and later phases are left
	/// untouched.
	/// </summary>
	public void RefreshPhaseOnlyObjects()
	{
		for (int i = 0; i < phaseOnlyObjects.Count; i++) {
			if (phaseOnlyObjects[i] != null && i < currentPhase) {
				foreach (GameObject objInPhase in phaseOnlyObjects[i]) {
					if (objInPhase != null) {
						objInPhase.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Modules of earlier phases lose their hit box and health bar, so they can no longer be hit
	/// and their bars are hidden.
	/// </summary>
	public void RefreshDeadFlashes()
	{
		if (!disablePrevPhasesFlashes) {
			return;
		}

		for (int i = 0; i < phaseObjects.Count; i++) {
			if (phaseObjects[i] != null && i < currentPhase) {
				foreach (MGBaseModule objInPhase in phaseObjects[i]) {
					if (objInPhase != null) {
						if (objInPhase.hitBox != null) {
							objInPhase.hitBox.enabled = false;
						}

						objInPhase.healthBar.gameObject.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// The initedTDS flag makes this run once. Existing entries are kept, and only missing or null
	/// slots are filled.
	/// </summary>
	public void InitTmpDisabledShots()
	{
		if (initedTDS) {
			return;
		}

		MGDebug.Log (DevId.Syvaza, "InitTmpDisabledShots");

		initedTDS = true;

		if (tmpDisabledShots == null) {
			tmpDisabledShots = new List<MGListInt> ();
		}

		for (int i = 0; i < phaseShots.Length; i++) {
			if (tmpDisabledShots.Count <= i) {
				tmpDisabledShots.Add (new MGListInt ());
			} else if (tmpDisabledShots[i] == null) {
				tmpDisabledShots [i] = new MGListInt ();
			}
		}
	}

	/// <summary>
	/// Order matters here. Health is scaled and distributed first, then ApplyStatMult resums child
	/// health, and then (unless a Multi_/SetHP_ call came first) health is reset to the total of
	/// all phase modules. Example: hp 1000 with hpMult 1.8 distributes 1800.
	/// </summary>
	protected override void Start()
	{
		base.Start ();

		currentPhase = 0;

		listPhaseShots = new List<int>[phaseShots.Length];

		for (int i = 0; i < phaseShots.Length; i++) {
			listPhaseShots[i] = new List<int> ();
			for (int j = 0; j < phaseShots [i]; j++) {
				listPhaseShots[i].Add (j);
			}
		}

		if (modulesCanDie == false) {
			hpMult = 1;
		}

		if (isMultiHpSet == false) {
			hp = maxHp = hpMult * hp;

			DistributeHealth ();
		}

		ApplyStatMult ();

		jumpers = new List<MGBaseModule> ();

		float phaseHp = 0;
		phaseMainShots = new List<List<MGBaseModule>> ();
		// Sized by phaseShots but indexed by phase position in phaseObjects below, so phaseShots
		// needs at least as many entries as there are phases.
		listPhaseShotModules = new Dictionary<int, List<MGBaseModule>>[listPhaseShots.Length];
		for (int i = 0; i < listPhaseShotModules.Length; i++) {
			listPhaseShotModules[i] = new Dictionary<int, List<MGBaseModule>> ();
		}

		for (int i = 0; i < phaseObjects.Count; i++) {
			phaseMainShots.Add (new List<MGBaseModule> ());
		}

		for (int i = 0; i < phaseObjects.Count; i++) {
			foreach (MGBaseModule module in phaseObjects[i]) {
				module.parentBossController = this;
				phaseHp += module.health;

				if (prefabBurning != null && module.prefabBurning == null) {
					module.prefabBurning = prefabBurning;
				}

				if (module.isJumper) {
					jumpers.Add (module);
				}

				if (module.isShieldGen) {
					shieldGens.Add (module);
				}

				// The value is a phase index into phaseMainShots, which has one list per phase.
				if (module.phaseMainShot >= 0) {
					phaseMainShots [module.phaseMainShot].Add (module);
				}

				foreach (int disableShotOnDes in module.disableShotsOnDes) {
					if (!listPhaseShotModules [i].ContainsKey (disableShotOnDes)) {
						listPhaseShotModules [i].Add (disableShotOnDes, new List<MGBaseModule> ());
					}

					listPhaseShotModules [i] [disableShotOnDes].Add (module);
				}
			}
		}

		if (isMultiHpSet == false) {
			health = phaseHp;
			maxHp = health;
		}

		InitPool ();

		if (asIntro != null) {
			asIntro.Play (2205);
		}

		RefreshPhaseDuration ();

		// Started once here. It keeps itself going by restarting after each one-second wait.
		StartCoroutine (PerSecond ());
	}

	/// <summary>
	/// Only a positive duration starts a timer. Otherwise curPhaseDur keeps whatever value it had.
	/// </summary>
	void RefreshPhaseDuration()
	{
		if (phaseDuration.Length > currentPhase && phaseDuration [currentPhase] > 0) {
			curPhaseDur = phaseDuration [currentPhase];
			curPhaseDurTotal = curPhaseDur;
		}
	}

	/// <summary>
	/// Entries without a prefab are skipped. The others are built before being registered with the
	/// pool.
	/// </summary>
	private void InitPool()
	{
		for (int i = 0; i < objsToPool.Count; i++) {
			if (objsToPool [i].prefab == null) {
				continue;
			}

			objsToPool[i].inspectorInstanceConstructor ();

			PoolUtils.AddToPool (objsToPool[i]);
		}
	}

	public void ReleaseAllAnimOverrides()
	{
		foreach (MGBaseModule[] objs in phaseObjects) {
			foreach (MGBaseModule obj in objs) {
				obj.ReleaseAnimOverride ();
			}
		}
	}

	/// <summary>
	/// GetComponentsInChildren without true finds only active objects, so inactive weapons are not
	/// touched.
	/// </summary>
	public void StopAllWeapons()
	{
		UbhBaseShot [] bossWeapons = GetComponentsInChildren<UbhBaseShot> ();

		foreach (UbhBaseShot weapon in bossWeapons) {
			weapon.enabled = false;
		}
	}

	public void StopAllMovements()
	{
		BossMove [] bossMoves = GetComponentsInChildren<BossMove> ();

		foreach (BossMove move in bossMoves) {
			move.enabled = false;
		}

		BossMinimove [] bossMinis = GetComponentsInChildren<BossMinimove> ();

		foreach (BossMinimove mini in bossMinis) {
			mini.enabled = false;
		}
	}

	/// <summary>
	/// Returns an empty string when the animator's object is inactive or layer 0 has no clip.
	/// Callers compare this name to avoid restarting a clip that is already playing.
	/// </summary>
	public string currentClipName
	{
		get
		{
			if (!anim.gameObject.activeSelf) {
				return string.Empty;
			}

			AnimatorClipInfo [] clipInfos = anim.GetCurrentAnimatorClipInfo (0);

			if (clipInfos.Length > 0) {
				return clipInfos [0].clip.name;
			}

			return string.Empty;
		}
	}

	protected override void Update ()
	{
		base.Update ();

		if (curPhaseDur > 0) {
			curPhaseDur -= Time.deltaTime;
		} else if (curPhaseDur > -1) {
			curPhaseDur = -1;
			ChangePhase (currentPhase + 1);
		}

		if (txtPhaseTimer != null) {
			// Shows the remaining time as mm:ss. For example, 75.4 seconds shows "01:15".
			TimeSpan t = TimeSpan.FromSeconds (curPhaseDur);
			txtPhaseTimer.text = t.Minutes.ToString ("D2") + ":" + t.Seconds.ToString ("D2");
		}
	}

	/// <summary>
	/// Out-of-range or empty target phases are ignored. When leaving a phase flagged in
	/// flyAwayPhases, FlyAway takes over and the phase does not change.
	/// </summary>
	public void ChangePhase(int toPhase)
	{
		if (phaseObjects.Count <= toPhase || phaseObjects [toPhase].Length == 0) {
			return;
		}

		if (toPhase > 0) {
			if (FlyAway ()) {
				return;
			}
		}

		mainShotCount = 0;

		anim.SetInteger ("phase", toPhase);

		ReleaseAllAnimOverrides ();

		currentPhase = toPhase;

		if (phaseObjects != null && phaseObjects.Count >= toPhase + 1 && phaseObjects [toPhase] != null) {
			foreach (MGBaseModule child in phaseObjects [toPhase]) {
				child.gameObject.SetActive (true);
			}
		}

		RefreshPhaseOnlyObjects ();
		RefreshDeadFlashes ();
		InitPhaseShotRandom ();
		RefreshPhaseDuration ();

		// Starts the ramp only if none is running and the new phase is flagged. If a ramp is
		// already running, the argument is false, so entering any phase resets it to zero.
		SetAngry (curAngryRateAnim <= 0 && curAngryRateBullet <= 0 &&
			(phaseAngry.Length > currentPhase && phaseAngry [currentPhase]));
	}

	/// <summary>
	/// Replaces jumpRate with three zero rates.
	/// </summary>
	public void DisableJumping()
	{
		jumpRate = new float[3];
		isJumping = false;
	}

	public void EngageShield(bool engaged)
	{
		if (shield != null) {
			shield.Engage (engaged);
		}

		anim.SetBool ("isShielded", engaged);
	}

	/// <summary>
	/// Re-allows the shot only if the phase has not changed in the meantime. The shot returns on
	/// the next pool rebuild, because filtering happens there.
	/// </summary>
	IEnumerator DelayEnableShot(int shotIndex, int phaseIndex)
	{
		yield return new WaitForSeconds (enableShotDelay);

		if (phaseIndex == currentPhase) {
			if (tmpDisabledShots[currentPhase].array.Contains(shotIndex)) {
				tmpDisabledShots [currentPhase].array.Remove (shotIndex);
			}
		}
	}

	/// <summary>
	/// Reacts to a module's death. It updates jumpers and shield generators, then prunes the shots
	/// that depended on the module and plays the configured animations. Finally it advances the
	/// phase if the whole current phase is dead.
	/// </summary>
	public override void OnChildDie(MGBaseModule child)
	{
		base.OnChildDie (child);

		//check anim param for btn
		if (anim.HasParameter (child.name)) {
			anim.SetBool (child.name, false);
		}

		if (child.isJumper) {
			if (jumpers.Contains (child)) {
				jumpers.Remove (child);
			}

			if (jumpers.Count == 0) {
				DisableJumping ();
			}
		}

		if (child.isShieldGen) {
			if (shieldGens.Contains (child)) {
				shieldGens.Remove (child);
			}

			// The shield-down event fires only if the shield was actually engaged when the last
			// generator died.
			if (shieldGens.Count == 0) {
				if (shield != null && shield.isEngaged && onShieldDown != null) {
					onShieldDown.Invoke ();
				}

				EngageShield (false);
			}
		}

		if (child.invokeOnDes != null) {
			child.invokeOnDes.Invoke ();
		}

		if (child.phaseMainShot >= 0 && phaseMainShots [child.phaseMainShot].Contains (child)) {
			phaseMainShots [child.phaseMainShot].Remove (child);
		}

		string curClipName = currentClipName;

		// Expects each index in the child's disableShotsOnDes to be a key for the current phase.
		// Start registers keys only under the phase where the module is listed.
		foreach (int disableShotOnDesIndex in child.disableShotsOnDes) {
			if (listPhaseShotModules [currentPhase] [disableShotOnDesIndex].Contains (child)) {
				listPhaseShotModules [currentPhase] [disableShotOnDesIndex].Remove (child);
			}

			if (listPhaseShots [currentPhase].Contains (disableShotOnDesIndex) &&
				listPhaseShotModules [currentPhase] [disableShotOnDesIndex].Count == 0) {
				listPhaseShots [currentPhase].Remove (disableShotOnDesIndex);

				string s = "P" + currentPhase + "_S" + disableShotOnDesIndex;

				if (anim.HasParameter (s)) {
					anim.SetBool (s, false);
				}

				// If the dying module's shot is the one playing, this jumps to its "_Out" state,
				// unless that state is already running.
				if (child.autoDesAnim && currentShotTypeIndex == disableShotOnDesIndex && curClipName != currentShotTypeName + "_Out") {
					anim.Play (currentShotTypeName + "_Out");
				}

				// Rebuilding here also advances the gap, delay and limit counters by one cycle.
				InitPhaseShotRandom ();
			}
		}

		if (child.directAnim != null) {
			foreach (int disableAnimStateOnDesIndex in child.disableAnimStateOnDes) {
				animEvent.ExcludeChildAnimState (child.directAnim, "P" + child.myPhase + "_S" + disableAnimStateOnDesIndex);
				animEvent.ExcludeChildAnimState (child.directAnim, "P" + child.myPhase + "_S" + disableAnimStateOnDesIndex + "_Fire");
			}
		}

		// Schedules the re-enable only when the shot is currently held out.
		if (child.enableShotOnDes >= 0 && tmpDisabledShots [currentPhase].array.Contains (child.enableShotOnDes)) {
			StartCoroutine (DelayEnableShot (child.enableShotOnDes, currentPhase));
		}

		if (!string.IsNullOrEmpty (child.playAnimOnDes)) {
			if (!child.useDirectDesAnim || child.directAnim == null) {
				if (curClipName != child.playAnimOnDes) {
					anim.Play (child.playAnimOnDes);
				}
			} else {
				child.directAnim.Play (child.playAnimOnDes);
			}
		}

		// Runs after the death's animations are set, so the phase switch comes last, before the
		// animator paths are disabled.
		if (isAllPhaseChildrenDead ()) {
			ChangePhase (currentPhase + 1);
		}

		foreach (string path in child.disablePathStateOnDes) {
			animEvent.OnDisableAnimator (path);
		}
	}

	/// <summary>
	/// A phase with no modules counts as all dead.
	/// </summary>
	public bool isAllPhaseChildrenDead()
	{
		bool allChildrenDead = true;

		foreach (MGBaseModule child in phaseObjects [currentPhase]) {
			if (!child.isDead) {
				allChildrenDead = false;
				break;
			}
		}

		return allChildrenDead;
	}

	/// <summary>
	/// Finds a visual center, in this order: the object's own SpriteRenderer, then a child named
	/// "Sprite", then a running midpoint of every child renderer. The running midpoint is not a
	/// true average: renderers A, B, C give ((A+B)/2+C)/2. A center of exactly zero counts as
	/// unset, so the transform position is used instead.
	/// </summary>
	public Vector3 GetCenterOfObject(GameObject go)
	{
		Vector3 center = new Vector3 ();

		if (go != null) {
			SpriteRenderer sRenderer = go.GetComponent<SpriteRenderer> ();

			if (sRenderer != null) {
				center = sRenderer.bounds.center;
			} else {
				Transform sprite = go.transform.Find ("Sprite");

				if (sprite != null) {
					sRenderer = sprite.GetComponent<SpriteRenderer> ();
				}

				if (sRenderer != null) {
					center = sRenderer.bounds.center;
				} else {
					SpriteRenderer [] sRenderers = go.GetComponentsInChildren<SpriteRenderer> ();

					foreach (SpriteRenderer sr in sRenderers) {
						if (center == default(Vector3)) {
							center = sr.bounds.center;
						} else {
							center = Vector3.Lerp(center, sr.bounds.center, 0.5f);
						}
					}
				}
			}
		}

		if (center == default(Vector3)) {
			center = go.transform.position;
		}

		return center;
	}

	/// <summary>
	/// Stops weapons, movement and animators. Then each dead piece is wrapped in a new fragment
	/// placed at its visual center, so physics spins it around that point. The array entries are
	/// replaced by the fragments, which CleanUpExplosion later destroys. Any exception is logged
	/// and shown on the debug text instead of escaping.
	/// </summary>
	protected override void ObjBossDes (bool disableOnly = false, float destroyDelay = 0)
	{
		try {
			ReleaseAllAnimOverrides ();

			StopAllWeapons ();
			StopAllMovements ();

			foreach (Animator anim in anims) {
				if (anim != null) {
					anim.enabled = false;
				}
			}

			if (explosionCenter == null) {
				explosionCenter = transform;
			}

			// The explosion effect is moved under this parent's parent, so it is kept apart from
			// the boss hierarchy.
			Transform parent = parentDes == null ? mTransform.parent : parentDes.transform;

			for (int i = 0; i < deadExpPieces.Length; i++) {
				GameObject fragment = new GameObject ();
				fragment.name = "Fragment - " + deadExpPieces [i].name;

				fragment.transform.position = GetCenterOfObject (deadExpPieces [i]);
				deadExpPieces [i].transform.SetParent (fragment.transform);

				deadExpPieces [i] = fragment;
			}

			foreach (SpriteRenderer sRenderer in removeMaskOnDes) {
				sRenderer.maskInteraction = SpriteMaskInteraction.None;
			}

			foreach (GameObject piece in deadExpPieces) {
				Rigidbody2D body = piece.GetOrAddComponent<Rigidbody2D> ();
				body.gravityScale = expGrav;

				Vector3 force = new Vector3 (MGUtils.GetRandomPosOrNeg (0.5f, 1f), MGUtils.GetRandomPosOrNeg (0.5f, 1f));
				force.z = force.z + UnityEngine.Random.Range (-20, 20);

				body.AddForce (force * expForce * UnityEngine.Random.Range(0.7f, 1f), ForceMode2D.Impulse);
				// Picks a torque between expTorque[0] and expTorque[1] with a random sign.
				body.AddTorque (UnityEngine.Random.value > 0.5f ? UnityEngine.Random.Range (expTorque [0], expTorque [1]) : UnityEngine.Random.Range (-expTorque [0], -expTorque [1]), ForceMode2D.Impulse);

				// Shrinks the piece to a thousandth of its x scale over 4 seconds, the same time
				// CleanUpExplosion waits.
				DOTween.To(() => piece.transform.localScale, x => piece.transform.localScale = x, Vector3.one * piece.transform.localScale.x * 0.001f, 4).SetEase (Ease.InQuad);
			}

			if (effectDeadExplosion != null) {
				effectDeadExplosion.transform.SetParent (parent.parent);
				effectDeadExplosion.gameObject.SetActive (true);
			}

			// Runs on GameManager so the cleanup is not tied to this object's coroutines.
			GameManager.Instance.StartCoroutine (CleanUpExplosion ());

			base.ObjBossDes (true, 0.01f);
		} catch (Exception e) {
			Debug.LogError ("EXCEPTION > ObjBossDes: " + name + " :: " + e);

			if (MGDebugHotkey.instance != null) {
				MGDebugHotkey.instance.txtError.text = "ERROR: ObjBossDes: " + name + " :: " + e.ToString ();
			}
		}
	}

	private IEnumerator CleanUpExplosion()
	{
		yield return new WaitForSeconds (4);

		foreach (GameObject piece in deadExpPieces) {
			Destroy (piece);
		}

		if (effectDeadExplosion != null) {
			Destroy (effectDeadExplosion.gameObject);
		}
	}

	public void KillCurrentPhase(bool to1HP)
	{
		foreach (MGBaseModule child in phaseObjects [currentPhase]) {
			if (child.gameObject.activeInHierarchy) {
				child.Kill (to1HP);
			}
		}
	}

	/// <summary>
	/// Builds the state name "P{phase}_S{index}{postFix}". For example, phase 1, shot 3 and "_Fire"
	/// give "P1_S3_Fire". The switch sound plays only for index above 0. Index 0 is never drawn, so
	/// it plays only when asked for directly.
	/// </summary>
	public void SwitchShotType(int typeIndex = -1, string postFix = "")
	{
		if (!actionsEnabled) {
			return;
		}

		if (typeIndex < 0) {
			typeIndex = GetNextShotIndex ();
		}

		if (typeIndex < 0) {
			return;
		}

		currentShotTypeIndex = typeIndex;

		currentShotTypeName = "P" + currentPhase + "_S" + typeIndex + postFix;
		anim.Play (currentShotTypeName);

		if (typeIndex > 0 && asShotSwitch != null) {
			asShotSwitch.Play ();
		}
	}

	/// <summary>
	/// Snaps local Y to `from`, then tweens it to `to`. Any running shake is killed first so two
	/// tweens never fight over the position.
	/// </summary>
	public void ShakeOnce(float from = 0.2f, float to = 0f, float dur = 0.09f)
	{
		if (twnShakeOnce != null && twnShakeOnce.IsPlaying()) {
			twnShakeOnce.Kill ();
		}

		shakeOnceTarget.SetLocalPositionY (from);
		twnShakeOnce = shakeOnceTarget.DOLocalMoveY (to, dur);
	}

	/// <summary>
	/// Returns true when it takes over the phase change. The animator's object moves under a new
	/// root at the same world pose, the phase's "_FlyAway" state plays, the dialog is detached and
	/// shown, and Enemy components found beforehand (inactive ones included) are disabled.
	/// </summary>
	public bool FlyAway()
	{
		if (objFlyAway != null && flyAwayPhases.Length > currentPhase && flyAwayPhases[currentPhase]) {
			Enemy[] enemies = GetComponentsInChildren<Enemy> (true);

			GameObject parent = new GameObject ();
			parent.transform.SetParent (anim.transform.parent);
			parent.transform.ZeroToParent ();
			parent.transform.parent = null;
			anim.transform.SetParent (parent.transform);

			anim.Play ("P" + currentPhase + "_FlyAway");

			if (objDialog != null) {
				objDialog.transform.parent = null;
				objDialog.SetActive (true);
			}

			foreach (Enemy enemy in enemies) {
				enemy.enabled = false;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// A positive totalHP is split among the non-fixed children in proportion to their shares.
	/// Example: total 1000 with shares 0.2 and 0.6 gives 250 and 750. Shares are then recomputed
	/// from the resulting hp, and the boss hp becomes the sum over all children, fixed ones
	/// included. A currentHP of -1 skips the current-health step.
	/// </summary>
	public void SetHP_BossWorld(float currentHP = -1, float totalHP = 0)
	{
		Debug.Log ("<color=red>SetHP_BossWorld " + currentHP + " " + totalHP + "</color>");

		if (totalHP > 0) {
			maxHp = totalHP;
			isMaxHPInitted = true;
			hp = totalHP;

			float parentHealthSum = 0;

			foreach (MGBaseModule child in childModules) {
				if (!child.isMaxHPFixed) {
					parentHealthSum += child.parentHealthShare;
				}
			}

			foreach (MGBaseModule child in childModules) {
				if (!child.isMaxHPFixed) {
					child.maxHp = totalHP * child.parentHealthShare / parentHealthSum;
					child.isMaxHPInitted = true;
					child.hp = child.maxHp;
				}
			}

			DebugSetHealthShare ();
		}

		if (currentHP > -1) {
			hp = currentHP;

			for (int i = 0; i < phaseAngry.Length; i++) {
				if (phaseObjects.Count > i && phaseAngry [i]) {
					// This divides by totalHP, or by the current maxHp when only currentHP was
					// passed. Each module then gets roughly this fraction of its own max, jittered
					// by ±10% and clamped to 0..1.
					float hpPercent = currentHP / (totalHP > 0 ? totalHP : maxHp);

					foreach (MGBaseModule child in phaseObjects[i]) {
						child.hp = child.maxHp * Mathf.Clamp (hpPercent * UnityEngine.Random.Range (0.9f, 1.1f), 0f, 1f);
						child.UpdateHealthBar ();

						Debug.Log (">> Set M hp " + child.name + " " + child.hp);
					}
				}
			}
		}

		isMultiHpSet = true;
	}

	/// <summary>
	/// The stun state is applied only when no saved animator speeds exist. A repeat stun while
	/// already stunned only runs the base call.
	/// </summary>
	public override void ApplyStun (float duration)
	{
		base.ApplyStun (duration);

		if (preStun_animSpeed.Count == 0) {
			foreach (ParticleSystem ps in psStunned) {
				if (ps != null) {
					ps.Play (true);
				}
			}

			foreach (Animator anim in anims) {
				if (anim == null) {
					continue;
				}

				preStun_animSpeed.Add (anim, anim.speed);
				anim.speed = 0;
			}

			foreach (MGSpin mGSpin in mGSpins) {
				if (mGSpin == null) {
					continue;
				}

				if (mGSpin.enabled) {
					preStun_mGSpins.Add (mGSpin);
				}

				// Stops the spin from resetting its rotation when disabled now or re-enabled
				// later, so the pose holds.
				mGSpin.zeroOnDisable = false;
				mGSpin.zeroOnEnable = false;

				mGSpin.enabled = false;
			}

			mgBossMove.StopMoving (false);
			preStun_usingBeam = isUsingBeam;
			isUsingBeam = true;

			preStun_miniMoveMult = mgBossMove.miniMove.speedMult;

			foreach (ParticleSystem ps in psLife) {
				if (ps != null && ps.isPlaying) {
					preStun_psLifePlaying.Add (ps);
					ps.Stop (true);
				}
			}

			foreach (GameObject go in activateOnStunned) {
				go.SetActive (true);
			}

			foreach (GameObject go in deactivateOnStunned) {
				go.SetActive (false);
			}

			if (asStunned != null) {
				// Kills a pending fade-out from the previous RemoveStun. Otherwise that fade would
				// stop this new playback.
				if (twnAsStunned != null && twnAsStunned.IsActive()) {
					twnAsStunned.Kill ();
				}

				asStunned.volume = 0.5f;
				asStunned.Play ();
			}

			if (acStunStart != null) {
				SoundManager.instance.PlaySoundFx (acStunStart);
			}
		}
	}

	/// <summary>
	/// A non-empty dictionary marks that the stun visuals are applied. ApplyStun and RemoveStun
	/// both check it.
	/// </summary>
	Dictionary<Animator, float> preStun_animSpeed = new Dictionary<Animator, float> ();
	List<MGSpin> preStun_mGSpins = new List<MGSpin> ();
	List<ParticleSystem> preStun_psLifePlaying = new List<ParticleSystem> ();
	/// <summary>
	/// Restores only what ApplyStun saved. Spins are re-enabled only if they were enabled before,
	/// and life particles restart only if they were playing and are still listed in psLife.
	/// </summary>
	protected override void RemoveStun ()
	{
		base.RemoveStun ();

		if (preStun_animSpeed.Count > 0) {
			foreach (ParticleSystem ps in psStunned) {
				if (ps != null) {
					ps.Stop (true);
				}
			}

			foreach (Animator anim in anims) {
				if (anim != null) {
					anim.speed = preStun_animSpeed [anim];
				}
			}

			preStun_animSpeed.Clear ();

			foreach (MGSpin mGSpin in preStun_mGSpins) {
				if (mGSpin != null) {
					mGSpin.enabled = true;
				}
			}

			preStun_mGSpins.Clear ();

			mgBossMove.OnCompleteMove ();

			isUsingBeam = preStun_usingBeam;

			mgBossMove.miniMove.speedMult = preStun_miniMoveMult;

			foreach (ParticleSystem ps in preStun_psLifePlaying) {
				if (ps != null && psLife.Contains<ParticleSystem>(ps)) {
					ps.Play (true);
				}
			}

			preStun_psLifePlaying.Clear ();

			foreach (GameObject go in activateOnStunned) {
				go.SetActive (false);
			}

			foreach (GameObject go in deactivateOnStunned) {
				go.SetActive (true);
			}

			if (asStunned != null) {
				// The stun loop fades out over 0.3 seconds before stopping, instead of cutting
				// off.
				twnAsStunned = asStunned.DOFade (0, 0.3f).OnComplete (delegate {
					asStunned.Stop();
				});
			}
		}
	}
	#region hasDieAnim
	public bool hasDieAnim;
	[HideInInspector]
	public bool isPlayingDieAnim;

	/// <summary>
	/// Restarts "Die" from its start on the current layer. Mini-move and boss movement are halted
	/// and disabled so the animation plays in place.
	/// </summary>
	public void PlayDieAnim()
	{
		isPlayingDieAnim = true;
		anim.Play("Die", -1, 0);
		mgBossMove.miniMove.enabled = false;
		isUsingBeam = true;
		mgBossMove.StopMoving (true);
		mgBossMove.enabled = false;
	}

	/// <summary>
	/// The first call only starts the die animation. A later call, once isPlayingDieAnim is set,
	/// runs the base destruction.
	/// </summary>
	protected override void BossDes()
	{
		if (hasDieAnim && !isPlayingDieAnim) {
			PlayDieAnim ();
		} else {
			base.BossDes ();
		}
	}
	#endregion
}
