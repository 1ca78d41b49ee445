using System.Collections;
using UnityEngine;

/// <summary>
/// Fires its shots in turn when an animation event calls Fire, fireInterval seconds apart (scaled
/// by shotDelayMult, which the boss lowers as it speeds up).
/// </summary>
public class MGAnimFire : MonoBehaviour
{
    public UbhBaseShot[] shots = new UbhBaseShot[0];
    public float fireInterval = 0.2f;
    [HideInInspector]
    public float shotDelayMult = 1f;

    public void Fire()
    {
        StartCoroutine(FireInTurn());
    }

    IEnumerator FireInTurn()
    {
        for (int i = 0; i < shots.Length; i++)
        {
            if (shots[i] != null)
            {
                shots[i].Shot();
            }

            if (i < shots.Length - 1)
            {
                yield return new WaitForSeconds(fireInterval * shotDelayMult);
            }
        }
    }
}
