/*
 * Dialog that offers the player a continue after a run ends. Awake caches the texts under
 * Panel/NormalScreen and hides the descriptions. When opened as a Dialog, Show fills the title,
 * first description and buy text from LanguageManager and pops them in with scale kicks before
 * handing over to MenuScreen.Show.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelnoLia.TunnelRush {
	public class ContinueMenu : MenuScreen {

		CanvasGroup normalScreen;
		Text title;
		Text desc1;
		Text desc2;
		Text desc3;
		Text buyText;

		protected override void Awake () {
			base.Awake ();
			normalScreen = transform.Find ("Panel/NormalScreen").GetComponent<CanvasGroup> ();
			title = transform.Find ("Panel/NormalScreen/Title").GetComponent<Text> ();
			desc1 = transform.Find ("Panel/NormalScreen/Desc1").GetComponent<Text> ();
			desc2 = transform.Find ("Panel/NormalScreen/Desc2").GetComponent<Text>();
			desc3 = transform.Find ("Panel/NormalScreen/Desc3").GetComponent<Text>();
			buyText = transform.Find ("Panel/Confirm/Text").GetComponent<Text> ();
			// Descriptions start hidden; KickItem re-activates each one when its tween finishes.
			desc1.gameObject.SetActive (false);
			desc2.gameObject.SetActive (false);
			desc3.gameObject.SetActive (false);
			// The continue button stays visible only when adverts are enabled and the game is in
			// WatchToContinue mode; otherwise it is switched off for the life of this menu.
			if (!AdvertManager.AdvertsEnabled || GameManager.AdvertMode != AdvertMode.WatchToContinue) {
				transform.Find ("Panel/ContinueButton").gameObject.SetActive (false);
			}
		}

		public override void Show (float fade, TransitionDirection direction = TransitionDirection.Instant,  SimpleTween.Callback callback = null) {
			if (direction == TransitionDirection.Dialog) {
				float currentDistance = GameManager.LevelManager.TotalDistance;
				float currentRecord = GameManager.RecordDistance;

				normalScreen.alpha = 1f;
				SimpleTween.SimpleTweener.AddTween<float> (() => { return 0f; }, x => { title.text = LanguageManager.ContinueTitle; }, currentDistance, 0f)
					.Delay(0.2f).OnCompleted(() => KickItem(title.transform, 1.5f, 0.3f));
				SimpleTween.SimpleTweener.AddTween<int> (() => { return 0; }, x => { desc1.text = LanguageManager.ContinueDesc1 + x + LanguageManager.ContinueDescSuffix; }, 2, 0f)
					.Delay(0.2f).OnCompleted(() => KickItem(desc1.transform, 1.5f, 0.3f));
				buyText.text = LanguageManager.ContinueBuy;
				desc3.gameObject.SetActive (false);
			}
			base.Show (fade, direction, callback);
		}

		/// <summary>
		/// Re-activates the item and tweens its scale from the current value toward amount times it
		/// with EaseKick, so 1.5 on a unit scale aims at 1.5.
		/// </summary>
		void KickItem (Transform item, float amount, float time) {
			item.gameObject.SetActive (true);
			SimpleTween.SimpleTweener.AddTween<Vector3> (() => { return item.localScale; }, x => { item.localScale = x; },
				amount * item.localScale, time)
				.Ease (SimpleTween.Easing.EaseKick);
		}
	}
}
