using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers of the boss and tester code: random signs, angles, tweens, and extension methods
/// on transforms, components, animators, colours, collections and UI controls.
/// </summary>
public static class MGUtils
{
    /// <summary>
    /// A random value between min and max, negated half of the time.
    /// </summary>
    public static float GetRandomPosOrNeg(float min, float max)
    {
        float value = Random.Range(min, max);
        return Random.value > 0.5f ? value : -value;
    }

    /// <summary>
    /// The same angle within 0 to 360, for example -30 becomes 330.
    /// </summary>
    public static float FullAngleTo360(float angle)
    {
        angle %= 360f;
        return angle < 0f ? angle + 360f : angle;
    }

    /// <summary>
    /// Kills the tween if it is still running; a null or finished tween is left alone.
    /// </summary>
    public static void KillTween(Tween tween)
    {
        if (tween != null && tween.IsActive())
        {
            tween.Kill();
        }
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// Puts the transform at its parent's origin with no rotation, and with scale one unless
    /// resetScale is false.
    /// </summary>
    public static void ZeroToParent(this Transform t, bool resetScale = true)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        if (resetScale)
        {
            t.localScale = Vector3.one;
        }
    }

    public static void SetEulerAnglesZ(this Transform t, float z)
    {
        Vector3 euler = t.eulerAngles;
        euler.z = z;
        t.eulerAngles = euler;
    }

    public static void SetLocalEulerAnglesZ(this Transform t, float z)
    {
        Vector3 euler = t.localEulerAngles;
        euler.z = z;
        t.localEulerAngles = euler;
    }

    public static void SetLocalPositionY(this Transform t, float y)
    {
        Vector3 pos = t.localPosition;
        pos.y = y;
        t.localPosition = pos;
    }

    /// <summary>
    /// Reads a hex colour "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
    /// </summary>
    public static Color ToColor(this string hex)
    {
        hex = hex.TrimStart('#');
        float r = System.Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
        float g = System.Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
        float b = System.Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
        float a = hex.Length >= 8 ? System.Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// Whether the value equals one of the given values.
    /// </summary>
    public static bool In<T>(this T value, params T[] values)
    {
        foreach (T v in values)
        {
            if (EqualityComparer<T>.Default.Equals(value, v))
            {
                return true;
            }
        }
        return false;
    }

    public static void AddOrSet<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    /// <summary>
    /// Sets the slider's value; its listeners run when the value changes.
    /// </summary>
    public static void Set(this Slider slider, float value)
    {
        slider.value = value;
    }

    /// <summary>
    /// Sets the toggle; its listeners run when the state changes.
    /// </summary>
    public static void Set(this Toggle toggle, bool isOn)
    {
        toggle.isOn = isOn;
    }

    /// <summary>
    /// The layer number of a one-layer mask (the lowest layer in it); -1 for an empty mask.
    /// </summary>
    public static int ToLayer(this LayerMask mask)
    {
        int value = mask.value;
        for (int layer = 0; layer < 32; layer++)
        {
            if ((value & (1 << layer)) != 0)
            {
                return layer;
            }
        }
        return -1;
    }

    public static bool HasParameter(this Animator anim, string paramName)
    {
        foreach (AnimatorControllerParameter param in anim.parameters)
        {
            if (param.name == paramName)
            {
                return true;
            }
        }
        return false;
    }
}
