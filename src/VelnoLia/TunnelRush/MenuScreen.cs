using UnityEngine;
using VelnoLia.SimpleTween;

namespace VelnoLia.TunnelRush {
	public enum TransitionDirection { Instant, Dialog, ZoomIn }

	/// <summary>
	/// Base of the full-screen menus. A screen is shown and hidden through its CanvasGroup (alpha and
	/// raycasts), never with SetActive, so its children can still be found by name while it is hidden.
	/// </summary>
	public class MenuScreen : MonoBehaviour {

		protected CanvasGroup canvasGroup;

		protected virtual void Awake () {
			canvasGroup = GetComponent<CanvasGroup> ();
			canvasGroup.alpha = 0f;
			canvasGroup.blocksRaycasts = false;
		}

		/// <summary>
		/// Fades the screen in over fade seconds; a Dialog grows into place and a ZoomIn shrinks into
		/// place. The callback runs when the fade ends.
		/// </summary>
		public virtual void Show (float fade, TransitionDirection direction = TransitionDirection.Instant, SimpleTween.Callback callback = null) {
			canvasGroup.blocksRaycasts = true;
			if (direction != TransitionDirection.Instant) {
				Vector3 from = (direction == TransitionDirection.Dialog ? 0.8f : 1.3f) * Vector3.one;
				SimpleTweener.AddTween (() => from, x => transform.localScale = x, Vector3.one, fade);
			}
			SimpleTweener.AddTween (() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1f, fade).OnCompleted (callback);
		}

		public virtual void Hide (float fade, TransitionDirection direction = TransitionDirection.Instant, SimpleTween.Callback callback = null) {
			canvasGroup.blocksRaycasts = false;
			SimpleTweener.AddTween (() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0f, fade).OnCompleted (callback);
		}
	}
}
