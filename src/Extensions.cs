using System;
using UnityEngine;

/// <summary>
/// Small helpers on Unity types that the game's scripts call as extension methods.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Puts the transform at its parent's origin, unrotated and unscaled.
    /// </summary>
    public static void ZeroToParent(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static void SetLocalPositionY(this Transform transform, float y)
    {
        Vector3 pos = transform.localPosition;
        pos.y = y;
        transform.localPosition = pos;
    }

    public static void SetEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 angles = transform.eulerAngles;
        angles.z = z;
        transform.eulerAngles = angles;
    }

    public static void SetLocalEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 angles = transform.localEulerAngles;
        angles.z = z;
        transform.localEulerAngles = angles;
    }

    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// The distance of the rect's bottom edge above its bottom anchor.
    /// </summary>
    public static float GetBottom(this RectTransform rect)
    {
        return rect.offsetMin.y;
    }

    public static void SetBottom(this RectTransform rect, float bottom)
    {
        rect.offsetMin = new Vector2(rect.offsetMin.x, bottom);
    }

    /// <summary>
    /// True when the value is one of the given ones.
    /// </summary>
    public static bool In(this string value, params string[] values)
    {
        return Array.IndexOf(values, value) >= 0;
    }

    /// <summary>
    /// Reads a hex colour, "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
    /// </summary>
    public static Color ToColor(this string hex)
    {
        hex = hex.TrimStart('#');
        float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
        float a = hex.Length >= 8 ? Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
        return new Color(r, g, b, a);
    }
}
