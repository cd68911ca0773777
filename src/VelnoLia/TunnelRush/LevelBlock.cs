using UnityEngine;

namespace VelnoLia.TunnelRush {
	/// <summary>
	/// LevelBlock is the 'atom' of the level (structure of the tunnel)
	/// </summary>
	public class LevelBlock : MonoBehaviour {

		/// <summary>
		/// The length of the LevelBlock
		/// </summary>
		[SerializeField][HideInInspector]
		float length = 50f;
		public float BlockLength { get { return length; } }

		/// <summary>
		/// Calculates the block's bounds based on its meshes
		/// </summary>
		public void CalcBounds () {
			var meshes = GetComponentsInChildren<MeshFilter>();

			// Starting from the extreme values lets the first mesh set both limits. With no
			// MeshFilter children the loop never runs and length ends up negative.
			float minZ = float.MaxValue;
			float maxZ = float.MinValue;

			for (int i=0; i<meshes.Length; i++) {
				var mesh = meshes[i];
				var bounds = mesh.sharedMesh.bounds;

				var min = mesh.transform.TransformPoint (bounds.min);
				var max = mesh.transform.TransformPoint (bounds.max);

				// Both corners are compared because a rotated or mirrored transform can swap which
				// corner has the smaller z.
				minZ = Mathf.Min (minZ, Mathf.Min (min.z, max.z));
				maxZ = Mathf.Max (maxZ, Mathf.Max (min.z, max.z));
			}

			// World-space z extent over all meshes; meshes spanning -25 to 25 give 50.
			length = maxZ - minZ;
		}
	}
}
