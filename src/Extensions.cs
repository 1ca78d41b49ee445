using UnityEngine;

/// <summary>
/// Small helpers on Unity types that the game's scripts call as extension methods.
/// </summary>
public static class Extensions
{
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
}
