// Stand-in for the ABIPlugins plugin's RectTransform helpers: the edges of a stretched rect as
// offsets from its anchors.
using UnityEngine;

namespace ABIPlugins
{
    public static class RectTransformExtensions
    {
        public static float GetBottom(this RectTransform rt)
        {
            return rt.offsetMin.y;
        }

        public static void SetBottom(this RectTransform rt, float bottom)
        {
            rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
        }
    }
}
