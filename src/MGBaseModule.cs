using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One part of a boss built from modules: it holds hp (its share of the parent's health), takes
/// damage, shows it on its health bar, can be stunned, and dies. The boss (MGBossController) is a
/// module too: its child modules are all the modules under it, and every death below it is passed
/// up to it through OnChildDie. What the boss does when a module dies (phase, shots, animations)
/// is read from the fields under "ON DEATH". A dead module stays as a burning wreck, unless it is
/// the top module or removeOnDes is set: then ObjBossDes removes it. Each part is an Enemy, so
/// the player's bullets, lasers and bombs reach it; its hp (Enemy's hp, health and maxHp) is the
/// hp it has now.
/// </summary>
public class MGBaseModule : Enemy
{
    [Header("[ MODULE ]")]
    [Tooltip("Key of the module in the boss (and in multiplayer data); numbered by the boss when empty.")]
    public string moduleId;
    [Tooltip("Fraction of the parent's hp given to this module when the boss distributes its health.")]
    public float parentHealthShare;
    [Tooltip("Keeps its own hp when the boss distributes its health.")]
    public bool isMaxHPFixed;
    [HideInInspector]
    public bool isMaxHPInitted;
    [HideInInspector]
    public float damageTaken;
    public bool canDie = true;
    public bool enableDamage = true;
    [HideInInspector]
    public bool isDead;
    public Collider2D hitBox;
    public MGProgressBar healthBar;
    [Tooltip("Effect left burning on the module when it dies.")]
    public GameObject prefabBurning;
    [Tooltip("Object removed when the module is removed; the module's own object when empty.")]
    public GameObject parentDes;
    [Tooltip("Remove the module when it dies, instead of leaving its wreck.")]
    public bool removeOnDes;

    [Header("PHASE")]
    [HideInInspector]
    public int myPhase;
    [HideInInspector]
    public MGBossController parentBossController;
    [Tooltip("The boss stops jumping once all its jumpers are dead.")]
    public bool isJumper;
    [Tooltip("The boss's shield drops once all its shield generators are dead.")]
    public bool isShieldGen;
    [Tooltip("Phase whose main shot this module carries; -1 for none.")]
    public int phaseMainShot = -1;

    [Header("ON DEATH")]
    [Tooltip("Shots of the phase that end once every module carrying them is dead.")]
    public int[] disableShotsOnDes = new int[0];
    [Tooltip("Temporarily disabled shot brought back (after a delay) by this death; -1 for none.")]
    public int enableShotOnDes = -1;
    [Tooltip("Plays the current shot's _Out state when this death ends the shot.")]
    public bool autoDesAnim;
    public string playAnimOnDes;
    [Tooltip("Plays playAnimOnDes on directAnim instead of the boss animator.")]
    public bool useDirectDesAnim;
    public Animator directAnim;
    [Tooltip("Shot states that directAnim no longer plays after this death.")]
    public int[] disableAnimStateOnDes = new int[0];
    [Tooltip("Paths (under the boss animator) of animators switched off by this death.")]
    public string[] disablePathStateOnDes = new string[0];
    public UnityEvent invokeOnDes = new UnityEvent();

    [Header("HIT")]
    [Tooltip("Bool parameter of directAnim held on for a moment after each hit.")]
    public string animOverrideParam;
    public float animOverrideDuration = 0.1f;

    [HideInInspector]
    public MGBaseModule[] childModules = new MGBaseModule[0];
    [HideInInspector]
    public BossMove bossMove;
    [HideInInspector]
    public Transform mTransform;
    [HideInInspector]
    public bool isStunned;

    protected MGBaseModule parentModule;
    float appliedHealthMult = 1f;
    float stunTimeLeft;
    Coroutine animOverride;

    /// <summary>
    /// The current hp (the same value as hp).
    /// </summary>
    public override float health
    {
        get { return hp; }
        set { hp = value; }
    }

    protected override void Awake()
    {
        base.Awake();
        mTransform = transform;

        if (mTransform.parent != null)
        {
            parentModule = mTransform.parent.GetComponentInParent<MGBaseModule>();
        }

        List<MGBaseModule> children = new List<MGBaseModule>(GetComponentsInChildren<MGBaseModule>(true));
        children.Remove(this);
        childModules = children.ToArray();
    }

    protected virtual void Start()
    {
        // Unless something has set the maximum already (the boss's distribution, a world boss),
        // the hp the module starts with is its maximum.
        if (!isMaxHPInitted)
        {
            maxHp = Mathf.Max(maxHp, hp);
            isMaxHPInitted = true;
        }

        UpdateHealthBar();
    }

    protected virtual void Update()
    {
        if (isStunned)
        {
            stunTimeLeft -= Time.deltaTime;
            if (stunTimeLeft <= 0f)
            {
                RemoveStun();
            }
        }
    }

    /// <summary>
    /// Scales maxHp and hp to a new health multiplier; the multiplier replaces the last one, so
    /// applying the same value again changes nothing.
    /// </summary>
    public void SetHealthMult(float mult)
    {
        if (mult <= 0f)
        {
            return;
        }

        float ratio = mult / appliedHealthMult;
        maxHp *= ratio;
        hp *= ratio;
        appliedHealthMult = mult;

        UpdateHealthBar();
    }

    /// <summary>
    /// Damage from the player. Nothing happens while damage is disabled or once the module is dead.
    /// </summary>
    protected override void TakeDamage(float damage)
    {
        if (!enableDamage || isDead || damage <= 0f)
        {
            return;
        }

        ApplyDamage(damage);
    }

    /// <summary>
    /// Kills the module at once (for testers), or leaves it at 1 hp.
    /// </summary>
    public void Kill(bool to1HP)
    {
        if (isDead)
        {
            return;
        }

        float damage = to1HP ? hp - 1f : hp;
        if (damage > 0f)
        {
            ApplyDamage(damage);
        }
        else if (!to1HP && canDie)
        {
            BossDes();
        }
    }

    /// <summary>
    /// Ends the module the way a killing hit does (a die animation's last event calls this).
    /// </summary>
    public void Die()
    {
        BossDes();
    }

    /// <summary>
    /// A module never loses more than the hp it has, and what it loses comes off the boss's pooled
    /// hp too.
    /// </summary>
    void ApplyDamage(float damage)
    {
        damage = Mathf.Min(damage, hp);
        if (damage <= 0f)
        {
            return;
        }

        hp -= damage;
        damageTaken += damage;

        if (parentBossController != null && parentBossController != this)
        {
            parentBossController.hp -= damage;
        }

        PlayAnimOverride();
        UpdateHealthBar();

        if (parentBossController != null)
        {
            parentBossController.OnModuleGetHit(this);
        }

        if (hp <= 0f && canDie)
        {
            BossDes();
        }
    }

    public void UpdateHealthBar()
    {
        if (healthBar != null)
        {
            healthBar.progress = maxHp > 0f ? hp / maxHp : 0f;
        }
    }

    public void ShowHitBox(bool isOn)
    {
        if (hitBox != null)
        {
            hitBox.enabled = isOn && !isDead;
        }
    }

    /// <summary>
    /// Takes on the hp a multiplayer boss fight shares for this module; a module that is dead
    /// there dies here.
    /// </summary>
    public virtual void Multi_SetModuleData(MGModuleData moduleData)
    {
        hp = moduleData.hp;
        UpdateHealthBar();

        if (hp <= 0f && canDie && !isDead)
        {
            BossDes();
        }
    }

    void PlayAnimOverride()
    {
        if (directAnim == null || string.IsNullOrEmpty(animOverrideParam) || !gameObject.activeInHierarchy)
        {
            return;
        }

        if (animOverride != null)
        {
            StopCoroutine(animOverride);
        }

        directAnim.SetBool(animOverrideParam, true);
        animOverride = StartCoroutine(DelayReleaseAnimOverride());
    }

    IEnumerator DelayReleaseAnimOverride()
    {
        yield return new WaitForSeconds(animOverrideDuration);
        animOverride = null;
        ReleaseAnimOverride();
    }

    /// <summary>
    /// Gives directAnim back to its own states (ends the hit reaction at once).
    /// </summary>
    public void ReleaseAnimOverride()
    {
        if (animOverride != null)
        {
            StopCoroutine(animOverride);
            animOverride = null;
        }

        if (directAnim != null && !string.IsNullOrEmpty(animOverrideParam))
        {
            directAnim.SetBool(animOverrideParam, false);
        }
    }

    /// <summary>
    /// Stuns the module for duration seconds; a new stun restarts the time.
    /// </summary>
    public virtual void ApplyStun(float duration)
    {
        isStunned = true;
        stunTimeLeft = duration;
    }

    protected virtual void RemoveStun()
    {
        isStunned = false;
        stunTimeLeft = 0f;
    }

    /// <summary>
    /// Called on a module when one below it dies. The death is passed up, so the top module (the
    /// boss) hears of every one; a module dies with the last of its children that can die.
    /// </summary>
    public virtual void OnChildDie(MGBaseModule child)
    {
        if (parentModule != null)
        {
            parentModule.OnChildDie(child);
        }

        if (!isDead && AreAllChildrenDead())
        {
            BossDes();
        }
    }

    bool AreAllChildrenDead()
    {
        bool anyCanDie = false;

        foreach (MGBaseModule child in childModules)
        {
            if (child.canDie)
            {
                anyCanDie = true;
                if (!child.isDead)
                {
                    return false;
                }
            }
        }

        return anyCanDie;
    }

    /// <summary>
    /// The module's death: it stops taking hits, burns, tells the module above it and, when it is
    /// the top module or removeOnDes is set, is removed.
    /// </summary>
    protected virtual void BossDes()
    {
        if (isDead)
        {
            return;
        }

        isDead = true;
        hp = 0f;

        UpdateHealthBar();
        ReleaseAnimOverride();

        if (hitBox != null)
        {
            hitBox.enabled = false;
        }

        if (prefabBurning != null)
        {
            GameObject burning = Instantiate(prefabBurning, mTransform);
            burning.transform.position = mTransform.position;
        }

        if (parentModule != null)
        {
            parentModule.OnChildDie(this);
        }

        if (parentModule == null)
        {
            // The boss's death counts as a boss enemy's does, and its wave is gone once the
            // explosion has played (the boss's 4 s clean-up), so the level goes on.
            CountDeath();
            Destroy(mTransform.root.gameObject, 4f);
        }

        if (removeOnDes || parentModule == null)
        {
            ObjBossDes();
        }
    }

    /// <summary>
    /// Removes the dead module's object (parentDes when set): destroys it, or with disableOnly
    /// deactivates it, after destroyDelay seconds.
    /// </summary>
    protected virtual void ObjBossDes(bool disableOnly = false, float destroyDelay = 0)
    {
        GameObject target = parentDes != null ? parentDes : gameObject;

        if (!disableOnly)
        {
            Destroy(target, destroyDelay);
        }
        else if (destroyDelay > 0f && gameObject.activeInHierarchy)
        {
            StartCoroutine(DelayDisable(target, destroyDelay));
        }
        else
        {
            target.SetActive(false);
        }
    }

    IEnumerator DelayDisable(GameObject target, float delay)
    {
        yield return new WaitForSeconds(delay);
        target.SetActive(false);
    }
}
