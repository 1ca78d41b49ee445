/*
 * Places a RectTransform at an offset computed from its parent's rect size when AlignPosition is
 * called.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

using UnityEngine.UI;

public class PositionAlign : MonoBehaviour
{
    public bool fromLeft;
    public float topPadding;
    public float rightPadding;
    public float leftPadding;
    public RectTransform parent;
    public RectTransform myTransform;
    public void AlignPosition()
    {
        // Example: parent 200 by 100 with fromLeft, rightPadding 10 and topPadding 5 gives (210,
        // -105); without fromLeft, leftPadding 10 gives (190, -105).
        myTransform.anchoredPosition = new Vector2(fromLeft ? parent.rect.width + rightPadding : parent.rect.width - leftPadding, -parent.rect.height - topPadding);
    }
}
