using UnityEngine;
using UnityEngine.UI;

namespace VelnoLia.TunnelRush {
    public class ExchangeMenu: MenuScreen {

        CanvasGroup normalScreen;
        Text title;
        Text desc1;
        Text desc2;
        
		protected override void Awake () {
			base.Awake ();
		}

		private void Update() {
		}

		public override void Show (float fade, TransitionDirection direction = TransitionDirection.Instant,  SimpleTween.Callback callback = null) {
			if (direction == TransitionDirection.Dialog) {
				float currentDistance = GameManager.LevelManager.TotalDistance;
			}
			base.Show (fade, direction, callback);
		}

		/// <summary>
		/// Activates the item, then tweens its scale towards amount times its current scale with
		/// kick easing; e.g. 1.5 targets half as large again.
		/// </summary>
		void KickItem (Transform item, float amount, float time) {
			item.gameObject.SetActive (true);
			SimpleTween.SimpleTweener.AddTween<Vector3> (() => { return item.localScale; }, x => { item.localScale = x; }, amount * item.localScale, time)
				.Ease (SimpleTween.Easing.EaseKick);
		}
	}
}
