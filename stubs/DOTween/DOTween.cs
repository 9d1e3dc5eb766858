// Stand-in for DOTween, not DOTween itself: only the tween the scripts start. It goes straight to the
// tween's end, so the scale a DOScaleFrom leaves is the one the object had.
using UnityEngine;

namespace DG.Tweening {

	public static class ShortcutExtensions {

		public static void DOScaleFrom (this Transform target, Vector3 from, float duration) {
		}
	}
}
