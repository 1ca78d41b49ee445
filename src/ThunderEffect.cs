using UnityEngine;

/// <summary>
/// The lightning bolt of drone 5: a jagged line from the drone to the enemy it strikes.
/// </summary>
public class ThunderEffect : MonoBehaviour
{
    public LineRenderer line;
    public int segments = 8;
    public float jitter = 0.15f;

    public void Setup(Vector3 from, Vector3 to)
    {
        if (line == null)
        {
            line = GetComponent<LineRenderer>();
        }
        line.positionCount = segments + 1;
        Vector3 side = Vector3.Cross(to - from, Vector3.forward).normalized;
        for (int i = 0; i <= segments; i++)
        {
            Vector3 point = Vector3.Lerp(from, to, (float)i / segments);
            if (i != 0 && i != segments)
            {
                point += side * Random.Range(-jitter, jitter);
            }
            line.SetPosition(i, point);
        }
    }
}
