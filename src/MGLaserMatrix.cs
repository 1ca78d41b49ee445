using System.Collections;
using UnityEngine;

/// <summary>
/// A grid of lasers fired in turn: each shows its warning for warnTime, burns for fireTime and goes
/// out, gapTime before the next one. The times are scaled by timeMult, which the boss lowers as it
/// speeds up. Warnings and lasers pair up by index.
/// </summary>
public class MGLaserMatrix : MonoBehaviour
{
    public GameObject[] warnings = new GameObject[0];
    public GameObject[] lasers = new GameObject[0];
    public float warnTime = 1f;
    public float fireTime = 1.5f;
    public float gapTime = 0.5f;
    [HideInInspector]
    public float timeMult = 1f;
    public bool isFiring;

    public void Fire()
    {
        if (!isFiring)
        {
            StartCoroutine(FireInTurn());
        }
    }

    public void Stop()
    {
        StopAllCoroutines();
        isFiring = false;
        SetAll(false);
    }

    IEnumerator FireInTurn()
    {
        isFiring = true;

        for (int i = 0; i < lasers.Length; i++)
        {
            GameObject warning = i < warnings.Length ? warnings[i] : null;

            if (warning != null)
            {
                warning.SetActive(true);
                yield return new WaitForSeconds(warnTime * timeMult);
                warning.SetActive(false);
            }

            if (lasers[i] != null)
            {
                lasers[i].SetActive(true);
                yield return new WaitForSeconds(fireTime * timeMult);
                lasers[i].SetActive(false);
            }

            yield return new WaitForSeconds(gapTime * timeMult);
        }

        isFiring = false;
    }

    void SetAll(bool active)
    {
        foreach (GameObject warning in warnings)
        {
            if (warning != null)
            {
                warning.SetActive(active);
            }
        }

        foreach (GameObject laser in lasers)
        {
            if (laser != null)
            {
                laser.SetActive(active);
            }
        }
    }
}
