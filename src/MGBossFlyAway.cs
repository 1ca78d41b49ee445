using UnityEngine;

/// <summary>
/// Ends a boss that flies away instead of changing phase (MGBossController.FlyAway): the fly-away
/// animation's last event calls OnFlyAwayEnd, which removes the flown boss and its dialog and puts
/// the boss away.
/// </summary>
public class MGBossFlyAway : MonoBehaviour
{
    public MGBossController owner;

    public void OnFlyAwayEnd()
    {
        MGBossController boss = owner != null ? owner : MGBossController.instance;
        if (boss == null)
        {
            return;
        }

        if (boss.objDialog != null)
        {
            Destroy(boss.objDialog);
        }

        // FlyAway moved the animator under a new object at the scene root.
        Transform flown = boss.anim.transform.parent;
        if (flown != null && flown.parent == null)
        {
            Destroy(flown.gameObject);
        }

        boss.gameObject.SetActive(false);
    }
}
