// Stand-in for Uni Bullet Hell (UbhShotCtrl, UbhBaseShot, UbhObjectPool, UbhTimer, UbhUtil): a shot
// controller runs its shots in order on a coroutine; a shot takes a copy of its bullet prefab from
// the bullet pool and sends it along the shot's up direction at its speed; the timer pauses shots
// and bullets. Angles are Unity's z rotation: 0 points up, 90 left, 180 down.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    [Serializable]
    public class ShotInfo
    {
        internal UbhBaseShot shot;
        internal float afterDelay;
        public float _AfterDelay { get { return afterDelay; } set { afterDelay = value; } }
    }

    public float shotDelayMult = 1f;
    internal List<ShotInfo> shotList = new List<ShotInfo>();

    /// <summary>Without a list of its own, the controller fires the shots on it and under it, in order.</summary>
    public List<ShotInfo> _ShotList
    {
        get
        {
            if (shotList.Count == 0)
                foreach (UbhBaseShot s in GetComponentsInChildren<UbhBaseShot>(true)) shotList.Add(new ShotInfo { shot = s });
            return shotList;
        }
    }

    public void StartShotRoutine() { StartCoroutine(ShotRoutine()); }

    IEnumerator ShotRoutine()
    {
        foreach (ShotInfo info in _ShotList.ToList())
        {
            if (info.shot) info.shot.Shot();
            float wait = info.afterDelay * shotDelayMult;
            while (wait > 0f)
            {
                yield return null;
                wait -= UbhTimer.Instance.deltaTime;
            }
        }
    }
}

public class UbhBaseShot : MonoBehaviour
{
    public GameObject _BulletPrefab;
    public float _BulletSpeed;
    float speedMult = 1f;

    public void SetSpeedMult(float mult) { speedMult = mult; }

    public void Shot()
    {
        if (!enabled || _BulletPrefab == null) return;
        GameObject bullet = UbhObjectPool.Instance.GetBullet(_BulletPrefab, transform.position, transform.rotation);
        UbhBulletMove move = bullet.GetComponent<UbhBulletMove>();
        if (move == null) move = bullet.AddComponent<UbhBulletMove>();
        move.velocity = transform.up * (_BulletSpeed * speedMult);
    }
}

/// <summary>Moves a fired bullet at its velocity while the UBH timer runs.</summary>
class UbhBulletMove : MonoBehaviour
{
    internal Vector3 velocity;

    void Update() { transform.position += velocity * UbhTimer.Instance.deltaTime; }
}

/// <summary>Holds the bullet copies as its children; a deactivated copy is handed out again.</summary>
public class UbhObjectPool : MonoBehaviour
{
    static UbhObjectPool instance;
    readonly Dictionary<GameObject, List<GameObject>> copies = new Dictionary<GameObject, List<GameObject>>();

    public static UbhObjectPool Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<UbhObjectPool>();
            if (instance == null) instance = new GameObject("UbhObjectPool").AddComponent<UbhObjectPool>();
            return instance;
        }
    }

    internal GameObject GetBullet(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!copies.TryGetValue(prefab, out List<GameObject> list)) copies[prefab] = list = new List<GameObject>();
        list.RemoveAll(g => !g);
        GameObject bullet = list.FirstOrDefault(g => !g.activeSelf);
        if (bullet == null)
        {
            bullet = Instantiate(prefab, transform);
            bullet.name = prefab.name;
            list.Add(bullet);
        }
        bullet.transform.position = position;
        bullet.transform.rotation = rotation;
        bullet.SetActive(true);
        return bullet;
    }
}

/// <summary>The clock of shots and bullets: while paused they stand still.</summary>
public class UbhTimer : MonoBehaviour
{
    static UbhTimer instance;
    bool paused;

    public static UbhTimer Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<UbhTimer>();
            if (instance == null) instance = new GameObject("UbhTimer").AddComponent<UbhTimer>();
            return instance;
        }
    }

    internal float deltaTime { get { return paused ? 0f : Time.deltaTime; } }

    public void Pause() { paused = true; }
    public void Resume() { paused = false; }
}

public static class UbhUtil
{
    public enum AXIS { X_AND_Y }

    /// <summary>The z angle (0 to 360) that turns a transform's up from one position toward the other.</summary>
    public static float GetAngleFromTwoPosition(Transform fromTrans, Transform toTrans, AXIS axis)
    {
        Vector3 d = toTrans.position - fromTrans.position;
        float angle = Mathf.Atan2(-d.x, d.y) * Mathf.Rad2Deg;
        return angle < 0f ? angle + 360f : angle;
    }
}
