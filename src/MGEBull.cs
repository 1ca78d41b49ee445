/*
 * Makes a bullet that can burst into a pooled explosion. OnEnable starts a timed burst only when
 * both delay bounds are positive and a prefab is set, picking a random delay between them. Explode
 * spawns or reuses the explosion, places it at the bullet, restarts and fires it, then deactivates
 * the bullet.
 */
using System.Collections;
using UnityEngine;

public class MGEBull : MonoBehaviour
{
    [Tooltip("Piece to be spawned on explode.")]
    public GameObject prefabExplosion;

    MGEBullExplosion explosion;

    [Tooltip("Use default (world zero) rotation.")]
    public bool useDefRotation;

    public bool reuseExp;

    [Tooltip("Must have exactly 2 elements to work.")]
    public float[] explodeDelayRange = new float[2];

    public float speedMult = 1f;

    void OnEnable()
    {
        if (explodeDelayRange.Length == 2 &&
            explodeDelayRange[0] > 0f &&
            explodeDelayRange[1] > 0f &&
            prefabExplosion != null)
        {
            StartCoroutine(DelayExplode());
        }
    }

    IEnumerator DelayExplode()
    {
        yield return new WaitForSeconds(Random.Range(explodeDelayRange[0], explodeDelayRange[1]));
        Explode();
    }

    public void Explode()
    {
        if ((!reuseExp || explosion == null) && prefabExplosion != null)
        {
            // With reuseExp set, the explosion spawned the first time is kept and replayed instead
            // of spawning a new one.
            explosion = PoolUtils.Spawn(prefabExplosion.transform, transform.position, Quaternion.identity).GetComponent<MGEBullExplosion>();
            explosion.transform.SetParent(UbhObjectPool.Instance.transform);
        }

        if (explosion != null)
        {
            explosion.owner = this;
            explosion.transform.position = transform.position;
            explosion.transform.rotation = !useDefRotation ? transform.rotation : Quaternion.Euler(Vector3.zero);
            // Turning the object off and on again reruns its OnEnable even when it was already
            // active.
            explosion.gameObject.SetActive(false);
            explosion.gameObject.SetActive(true);
            explosion.Explode();
        }

        Destroy();
    }

    public void Destroy()
    {
        gameObject.SetActive(false);
    }
}
