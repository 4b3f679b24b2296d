using UnityEngine;
using DG.Tweening;

namespace TMPro.Examples
{
	public class VertexZoom : MonoBehaviour
	{
		private Vector3 initScale;
		private bool bHasInitScale;

		//zoom the hint number up and back to its size
		public void AnimateHint()
		{
			if (!bHasInitScale)
			{
				initScale = transform.localScale;
				bHasInitScale = true;
			}

			transform.DOKill();
			transform.localScale = initScale;
			transform.DOScale(initScale.x * 1.5f, 0.2f).SetLoops(2, LoopType.Yoyo);
		}
	}
}
