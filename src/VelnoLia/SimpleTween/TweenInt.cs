/*
 * A tween that blends between ints stored as floats, truncating the result toward zero: 0 to 10 at
 * blend 0.35 gives 3.5, which becomes 3. The constructor applies the start value at once.
 */
using UnityEngine;

namespace VelnoLia.SimpleTween {
	public class TweenInt : Tween
	{
		protected Setter<int> setter;
		protected float startVal;
		protected float endVal;

		public TweenInt() {}
		
		public TweenInt(Setter<int> set, int start, int end, float duration) : base(duration)
		{
			this.setter = set;
			this.startVal = start;
			this.endVal = end;
			setter(start);
		}
		
		protected override void SetValue (float blend)
		{
			setter((int)(this.startVal * (1.0f - blend) + this.endVal * blend));
		}
		
	}
}
