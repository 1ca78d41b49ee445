using UnityEngine;

/// <summary>
/// 3D line maths for the autopilot.
/// </summary>
public static class Math3d
{
    /// <summary>
    /// Where the line through point1 along dir1 meets the line through point2 along dir2. Answers
    /// false, with zero, when the lines are parallel or do not meet.
    /// </summary>
    public static bool LineLineIntersection(out Vector3 intersection, Vector3 point1, Vector3 dir1, Vector3 point2, Vector3 dir2)
    {
        intersection = Vector3.zero;
        Vector3 between = point2 - point1;
        Vector3 cross12 = Vector3.Cross(dir1, dir2);
        float den = cross12.sqrMagnitude;
        if (den < 1e-8f || Mathf.Abs(Vector3.Dot(between, cross12)) > 1e-4f) return false;
        float t = Vector3.Dot(Vector3.Cross(between, dir2), cross12) / den;
        intersection = point1 + dir1 * t;
        return true;
    }
}
