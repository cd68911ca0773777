using UnityEngine;

namespace VelnoLia.TunnelRush {
	/// <summary>
	/// Base class for interactable items
	/// </summary>
	public abstract class Interactable : MonoBehaviour {
		/// <summary>
		/// Called when the item is collected by the player
		/// </summary>
		public void OnCollected () {
			// Apply runs before the component is removed, so derived classes can still read their
			// own fields.
			Apply ();
			// Only this component is destroyed; the GameObject and its other components stay in
			// the scene.
			Destroy (this);
		}

		/// <summary>
		/// Derived classes should implement this method to handle what is
		/// actually supposed to happen when the item is collected
		/// </summary>
		protected abstract void Apply ();
	}
}
