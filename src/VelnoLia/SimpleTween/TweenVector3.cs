/*
 * A tween that blends a Vector3 component by component. The constructor applies the start value at
 * once, and blend 0.5 from (0,0,0) to (2,4,6) gives (1,2,3).
 */
using UnityEngine;

namespace VelnoLia.SimpleTween {
	public class TweenVector3 : Tween
	{
		protected Setter<Vector3> setter;
		protected Vector3 startVal;
		protected Vector3 endVal;

		public TweenVector3() {}

		public TweenVector3(Setter<Vector3> set, Vector3 start, Vector3 end, float duration) : base(duration)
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
