using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelnoLia.SimpleTween {
	/// <summary>
	/// Runs every tween once a frame on unscaled time, so menus still animate while the game is
	/// paused. The first AddTween creates the object that carries it.
	/// </summary>
	public class SimpleTweener : MonoBehaviour
	{
		static SimpleTweener instance;
		readonly List<Tween> tweens = new List<Tween> ();

		public static Tween AddTween<T> (Func<T> getter, Setter<T> setter, T end, float duration)
		{
			if (instance == null) {
				instance = new GameObject ("SimpleTweener").AddComponent<SimpleTweener> ();
			}
			object start = getter ();
			Tween tween;
			if (typeof(T) == typeof(float)) {
				tween = new TweenFloat ((Setter<float>)(object)setter, (float)start, (float)(object)end, duration);
			} else if (typeof(T) == typeof(int)) {
				tween = new TweenInt ((Setter<int>)(object)setter, (int)start, (int)(object)end, duration);
			} else if (typeof(T) == typeof(Vector2)) {
				tween = new TweenVector2 ((Setter<Vector2>)(object)setter, (Vector2)start, (Vector2)(object)end, duration);
			} else if (typeof(T) == typeof(Vector3)) {
				tween = new TweenVector3 ((Setter<Vector3>)(object)setter, (Vector3)start, (Vector3)(object)end, duration);
			} else if (typeof(T) == typeof(Color)) {
				tween = new TweenColor ((Setter<Color>)(object)setter, (Color)start, (Color)(object)end, duration);
			} else {
				throw new ArgumentException ("No tween for " + typeof(T).Name);
			}
			instance.tweens.Add (tween);
			return tween;
		}

		void Update ()
		{
			// Tweens added by a callback wait for the next frame.
			foreach (Tween tween in tweens.ToArray ()) {
				if (tween.Step (Time.unscaledDeltaTime)) {
					tweens.Remove (tween);
				}
			}
		}
	}

	public static class Easing
	{
		public static float Linear (float t)
		{
			return t;
		}

		/// <summary>
		/// Starts slowly and speeds up.
		/// </summary>
		public static float EaseIn (float t)
		{
			return t * t;
		}

		/// <summary>
		/// Goes out to the end value and comes back to the start: 0 at both ends, 1 halfway.
		/// </summary>
		public static float EaseKick (float t)
		{
			return Mathf.Sin (t * Mathf.PI);
		}
	}
}
