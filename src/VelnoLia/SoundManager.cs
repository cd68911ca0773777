using UnityEngine;

namespace VelnoLia
{
	/// <summary>
	/// Plays the game's sound effects by clip name, unless the player has switched sound off.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		public const string SOUND_ON = "sound_on";

		public AudioClip[] clips;

		static SoundManager instance;
		AudioSource source;

		public static bool SoundOn
		{
			get { return PlayerPrefs.GetInt (SOUND_ON, 1) == 1; }
		}

		void Awake ()
		{
			instance = this;
			source = GetComponent<AudioSource> ();
		}

		public static void PlaySfx (string name)
		{
			if (instance == null || !SoundOn) {
				return;
			}
			for (int i = 0; i < instance.clips.Length; i++) {
				if (instance.clips [i].name == name) {
					instance.source.PlayOneShot (instance.clips [i]);
					return;
				}
			}
		}
	}
}
