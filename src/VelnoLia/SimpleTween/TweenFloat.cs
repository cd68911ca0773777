/*
 * A tween that blends a float linearly. The constructor applies the start value at once, and
 * SetValue sends startVal*(1-blend) + endVal*blend; for example, 2 to 10 at blend 0.25 gives 4.
 */
using UnityEngine;

namespace VelnoLia.SimpleTween {
	public class TweenFloat : Tween
	{
		protected Setter<float> setter;
		protected float startVal;
		protected float endVal;

		public TweenFloat() {}
		
		public TweenFloat(Setter<float> set, float start, float end, float duration) : base(duration)
		{
			this.setter = set;
			this.startVal = start;
			this.endVal = end;
			setter(start);
		}
		
		protected override void SetValue (float blend)
		{
			setter(this.startVal * (1.0f - blend) + this.endVal * blend);
		}
		
	}
}
