using UnityEngine;

/// <summary>
/// Sits on a boss wave and sets the boss's stats for a variant of the fight (a PvP wave, a
/// difficulty): maxHP (when above zero) and the bullet speed multiplier, applied by ApplyDifficult.
/// </summary>
public class MGBossVariant : MonoBehaviour
{
    public float maxHP;
    public float bulletSpeedMult = 1f;

    public void ApplyDifficult()
    {
        foreach (MGBossController boss in GetComponentsInChildren<MGBossController>(true))
        {
            // Set before the boss starts, the hp is what its Start grows and shares out.
            if (maxHP > 0f)
            {
                boss.hp = maxHP;
            }

            boss.SetBulletSpeedMult(bulletSpeedMult);
        }
    }
}
