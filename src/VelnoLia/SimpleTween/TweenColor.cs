/*
 * A tween that blends a Color linearly. The constructor applies the start value at once. SetValue
 * passes startVal*(1-blend) + endVal*blend to the setter, so blend 0.5 from black to white gives
 * (0.5, 0.5, 0.5, 1).
 */
using UnityEngine;

namespace VelnoLia.SimpleTween {
	public class TweenColor : Tween
	{
		protected Setter<Color> setter;
		protected Color startVal;
		protected Color endVal;

		public TweenColor() {}
		
		public TweenColor(Setter<Color> set, Color start, Color end, float duration) : base(duration)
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
