/*
 * Floating crit label. SetText shows "!" plus the text and tweens it up one unit over 0.7 seconds
 * with DOTween, then returns it to the pool through PoolUtils.Despawn.
 */
using UnityEngine;
using DG.Tweening;

public class CritTxt : MonoBehaviour 
{

		Transform mTransform;

		void Awake ()
		{
				mTransform = this.transform;
		}

		public void SetText (string txt)
		{
				GetComponent<TextMesh>().text = "!" + txt;	
				mTransform.DOMoveY(mTransform.position.y + 1f,0.7f).OnComplete(EndShow);
		}

		private void EndShow ()
		{
				PoolUtils.Despawn (mTransform);
		}
}
