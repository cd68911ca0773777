/*
 * A tween that blends a Vector2 component by component. The constructor applies the start value at
 * once, and blend 0.5 from (0,0) to (4,2) gives (2,1).
 */
using UnityEngine;

namespace VelnoLia.SimpleTween {
	public class TweenVector2 : Tween
	{
		protected Setter<Vector2> setter;
		protected Vector2 startVal;
		protected Vector2 endVal;

		public TweenVector2() {}
		
		public TweenVector2(Setter<Vector2> set, Vector2 start, Vector2 end, float duration) : base(duration)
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
