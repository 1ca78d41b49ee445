/*
 * Every LateUpdate, including in edit mode, sets myTransform's size to refRectTransform's rect
 * plus the padding. It then asks positionAlign to realign, so alignment sees the new size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ContentScaler : MonoBehaviour
{

		public float paddingHeight;
		public float paddindWidth;
	
		public RectTransform refRectTransform;
		public PositionAlign positionAlign;
		public RectTransform myTransform;

		public void LateUpdate ()
		{
				myTransform.sizeDelta = new Vector2 (refRectTransform.rect.width + paddindWidth, refRectTransform.rect.height + paddingHeight);

				positionAlign.AlignPosition ();
		}
}
