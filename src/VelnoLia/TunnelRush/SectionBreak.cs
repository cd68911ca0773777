/*
 * A collectible marker between sections: spawning it during play halts tunnel generation.
 * Collecting it resumes generation, scales the player's speed by increaseFactor and, outside the
 * FlagInsCrystal and FlagItemsInBag modes, counts a passed section.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp.ToTheFuture;

namespace VelnoLia.TunnelRush {
	/// <summary>
	/// SectionBreak is used between "sections" of the LevelManager, allowing speed changes etc (ie. difficulty increase)
	/// and counting the sections passed in the level
	/// </summary>
	public class SectionBreak : Interactable {

		[Tooltip("Optional factor to increase the speed by")]
		public float increaseFactor = 1f;
		[Tooltip("Message to display")]
		public string message = string.Empty;

		void Awake () {
			if (GameManager.CurrentState == GameManager.GameState.Playing) {
				GameManager.LevelManager.EnableGeneration = false;
			}
		}

		protected override void Apply () {
			GameManager.LevelManager.EnableGeneration = true;
			GameManager.Player.SpeedMultiplier *= increaseFactor;
			if (GameObject.Find ("GameManager").GetComponent<GameManager> ().FlagInsCrystal || 
				GameObject.Find ("GameManager").GetComponent<GameManager> ().FlagItemsInBag) {
				return;
			}
			// A count of -1 turns off section counting; passTheLevel fires when the count reaches
			// exactly 5.
			if (GameObject.Find ("GameManager").GetComponent<GameManager> ().currentPassedSection == -1)
				return;
			GameObject.Find ("GameManager").GetComponent<GameManager> ().addCurrentSectionAndTip ();
			if (GameObject.Find ("GameManager").GetComponent<GameManager> ().currentPassedSection == 5) {
				GameObject.Find ("GameManager").GetComponent<GameManager> ().passTheLevel ();
			}
		}
	}
}
