using UnityEngine;

namespace VelnoLia.TunnelRush {
	/// <summary>
	/// SwitchInsideOutSide should be used outside the player's ship to switch the
	/// position of the ship in the tunnel, making it look like the tunnel is twisting
	/// </summary>
	public class SwitchInsideOutside : MonoBehaviour {

		[Tooltip("should we be inside or outside the tunnel from this point?")]
		public bool insideTunnel = true;
		[Tooltip("Distance the player should be from the centre of the tunnel")]
		public float playerRadius = 8f;


		void Awake () {
			// With StoneFlag set, neither camera nor player is moved.
			if (GameObject.Find ("GameManager").GetComponent<GameManager> ().StoneFlag)
				return;
			var cameraLookAhead = Camera.main.GetComponent<CameraLookAhead> ();
			if (cameraLookAhead != null) {
				cameraLookAhead.InsideTunnel = insideTunnel;
			}
			var player = GameManager.Player;
			if (player != null) {
				// With playerRadius 8, the player sits at (0, -8, 0) inside the tunnel and at (0,
				// 8, 0) outside.
				player.transform.localPosition = playerRadius * (insideTunnel ? Vector3.down : Vector3.up);
				player.InsideTunnel = insideTunnel;
			}
		}
	}
}
