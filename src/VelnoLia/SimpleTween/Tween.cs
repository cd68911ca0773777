using System;
using UnityEngine;

namespace VelnoLia.SimpleTween {
	public delegate void Setter<T>(T value);
	public delegate void Callback();

	/// <summary>
	/// A value that moves from its start to its end over a duration. SimpleTweener advances it once
	/// a frame; the subclasses turn the blend into their own type.
	/// </summary>
	public abstract class Tween
	{
		float duration;
		float delay;
		float elapsed;
		Func<float, float> ease = Easing.Linear;
		Callback completed;

		public Tween() {}

		public Tween(float duration)
		{
			this.duration = duration;
		}

		protected abstract void SetValue (float blend);

		/// <summary>
		/// Waits this many seconds before the tween starts to move.
		/// </summary>
		public Tween Delay (float seconds)
		{
			delay = seconds;
			return this;
		}

		/// <summary>
		/// Runs once, after the last value has been set.
		/// </summary>
		public Tween OnCompleted (Callback callback)
		{
			completed = callback;
			return this;
		}

		public Tween Ease (Func<float, float> easing)
		{
			ease = easing;
			return this;
		}

		/// <summary>
		/// Advances by deltaTime and returns true once the tween has finished.
		/// </summary>
		public bool Step (float deltaTime)
		{
			if (delay > 0f) {
				delay -= deltaTime;
				return false;
			}
			elapsed += deltaTime;
			float t = duration <= 0f ? 1f : Mathf.Min (1f, elapsed / duration);
			SetValue (ease (t));
			if (t < 1f) {
				return false;
			}
			if (completed != null) {
				completed ();
			}
			return true;
		}
	}
}
