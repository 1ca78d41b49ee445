using UnityEngine;

/// <summary>
/// The small hover of a boss on top of its moves: a point circles its start position at
/// nonLerpDegPerSec, and the object eases toward it at rotSpeed. speedMult scales both (a stunned
/// or beaming boss slows down).
/// </summary>
public class BossMinimove : MonoBehaviour
{
    public float radius = 0.15f;
    public float rotSpeed = 2f;
    public float nonLerpDegPerSec = 90f;
    public float speedMult = 1f;

    Vector3 center;
    float angle;

    void Awake()
    {
        center = transform.localPosition;
    }

    void Update()
    {
        angle = MGUtils.FullAngleTo360(angle + nonLerpDegPerSec * speedMult * Time.deltaTime);
        Vector3 point = center + new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * radius;
        transform.localPosition = Vector3.Lerp(transform.localPosition, point, rotSpeed * speedMult * Time.deltaTime);
    }
}
