/*
 * Gift-code redemption screen: OnExchange checks the typed code locally, then sends it with the
 * saved player id as JSON to Web.Instance.ValidateCode. On an OK status it adds each granted item
 * count to its PlayerPrefs integer. Messages for bad input, server refusals and success all go
 * through GameManager.ShowInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp.ToTheFuture.Scripts.Net;

namespace VelnoLia.TunnelRush {
    public class ExchangeMenu: MenuScreen {

        CanvasGroup normalScreen;
        Text title;
        Text desc1;
        Text desc2;
        InputField codeInput;

        /// <summary>
        /// Gift codes are this many characters long.
        /// </summary>
        public const int CODE_LENGTH = 8;
        
		protected override void Awake () {
			base.Awake ();
			codeInput = transform.Find ("Panel/InputField").GetComponent<InputField> ();
		}

		/// <summary>
		/// Sends the typed gift code with the saved user id to the server and adds what it grants;
		/// a refused code shows the server's message.
		/// </summary>
		public void OnExchange () {
			SoundManager.PlaySfx ("ButtonPress");
			string code = codeInput.text.Trim ();
			// The code is trimmed first, so surrounding spaces neither count toward the length nor
			// reach the server; empty input gets its own message.
			if (code.Length == 0) {
				GameManager.ShowInfo (LanguageManager.exchange_code_empty);
				return;
			}
			if (code.Length != CODE_LENGTH) {
				// A 5-character code gets the short message and a 9-character one the long
				// message; only exactly CODE_LENGTH characters go on.
				GameManager.ShowInfo (code.Length < CODE_LENGTH ? LanguageManager.exchange_code_short : LanguageManager.exchange_code_long);
				return;
			}
			ExchangeReqParam param = new ExchangeReqParam ();
			param.name = PlayerPrefs.GetString ("_id");
			param.code = code;
			// The callback runs when the coroutine delivers a result; a non-OK status shows the
			// server's message and grants nothing.
			StartCoroutine (Web.Instance.ValidateCode (JsonUtility.ToJson (param), result => {
				if (result.status != RtnResult.STATUS_OK) {
					GameManager.ShowInfo (result.message);
					return;
				}
				AddAmount ("crystal", result.crystalAmount);
				AddAmount ("acce_ball", result.acBallAmount);
				AddAmount ("boom_ball", result.boomBallAmount);
				AddAmount ("redu_ball", result.redBallAmount);
				AddAmount ("spri_ball", result.spriBallAmount);
				AddAmount ("move_ball", result.movBallAmount);
				GameManager.ShowInfo (LanguageManager.exchange_success);
			}));
		}

		/// <summary>
		/// Adds a numeric string to the stored integer for key, with a missing key counting as 0:
		/// stored 10 plus "5" saves 15. Text that does not parse as an int leaves the key
		/// untouched.
		/// </summary>
		static void AddAmount (string key, string amount) {
			int n;
			if (int.TryParse (amount, out n)) {
				PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key) + n);
			}
		}

		private void Update() {
		}

		public override void Show (float fade, TransitionDirection direction = TransitionDirection.Instant,  SimpleTween.Callback callback = null) {
			if (direction == TransitionDirection.Dialog) {
				float currentDistance = GameManager.LevelManager.TotalDistance;
			}
			base.Show (fade, direction, callback);
		}

		void KickItem (Transform item, float amount, float time) {
			item.gameObject.SetActive (true);
			SimpleTween.SimpleTweener.AddTween<Vector3> (() => { return item.localScale; }, x => { item.localScale = x; }, amount * item.localScale, time)
				.Ease (SimpleTween.Easing.EaseKick);
		}
	}
}
