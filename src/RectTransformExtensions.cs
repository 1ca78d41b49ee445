using UnityEngine;

/// <summary>
/// Reads and moves the bottom edge of a stretched RectTransform (its offset from the bottom
/// anchor).
/// </summary>
public static class RectTransformExtensions
{
    public static float GetBottom(this RectTransform rect)
    {
        return rect.offsetMin.y;
    }

    public static void SetBottom(this RectTransform rect, float bottom)
    {
        rect.offsetMin = new Vector2(rect.offsetMin.x, bottom);
    }
}
