using UnityEngine;

namespace VelnoLia.TunnelRush {
	/// <summary>
	/// PositionInTunnel should be attached to objects that need to be in the "curved world" of the tunnel
	/// </summary>
	public class PositionInTunnel : MonoBehaviour {

		Vector3 startOffset;
		
		void Awake () {
			// Keeps the local x/y as the offset from the tunnel centre. z is dropped because the
			// object's own z movement is kept each frame.
			startOffset = transform.localPosition;
			startOffset.z = 0f;
		}
		
		void Update () {
			var position = transform.position;
			var zPos = position.z;
			// Subtracting CameraOffset places the object in the same bent frame as the camera.
			position = startOffset + GameManager.LevelManager.CalcOffset (zPos) - GameManager.LevelManager.CameraOffset;
			position.z = zPos;
			transform.position = position;
		}
	}
}
