using System.Collections;
using UnityEngine;

/// <summary>
/// The bomb enemies of the special skin levels: every few seconds one drops in from the top at a
/// random x (pool "EnemyBomb"), until the level's result or the Save Me screen stops it.
/// </summary>
public class SpawnEnemyBomb : MonoBehaviour
{
    public static SpawnEnemyBomb instance;

    public float minDelay = 2f;
    public float maxDelay = 4f;

    private bool isStop;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void OnEnable()
    {
        isStop = false;
        StartCoroutine(SpawnLoop());
    }

    private IEnumerator SpawnLoop()
    {
        while (!isStop)
        {
            yield return new WaitForSeconds(Random.Range(minDelay, maxDelay));
            if (!isStop && GameManager.state == GameManager.State.Playing)
            {
                PoolUtils.Spawn("EnemyBomb", new Vector3(Random.Range(-2.5f, 2.5f), 7f, 0f), Quaternion.identity);
            }
        }
    }

    public void StopAction()
    {
        isStop = true;
        StopAllCoroutines();
    }
}
