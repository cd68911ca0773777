/*
 * Turns a configured list of block prefabs into a run of tunnel blocks. Initialise copies the
 * first, last and regular prefabs into a hidden pool, adjusting their bounds and tunnel skin.
 * GenerateBlock clones one pool entry per call and places it at the requested depth under
 * ActiveBlocks. LevelManager calls StartSection when a section begins and GenerateBlock until
 * IsSectionCompleted, then moves on.
 */
using UnityEngine;
using AssemblyCSharp.ToTheFuture.Scripts;

namespace VelnoLia.TunnelRush {
	/// <summary>
	/// LevelSection is effectively a list of LevelBlock instances, which will be added to the tunnel as the player moves forward.
	/// Different sections can vary the tunnel and player speed or change gravity etc
	/// </summary>
	public class LevelSection : MonoBehaviour {

		string defaultTunnelTextureName = "Grid";

		[Tooltip("Optional texture to override on the main tunnel material")]
		public Texture2D overrrideTunnelTexture;

		[Tooltip("Optional LevelBlock that will always appear first in the section")]
		public LevelBlock firstBlock;
		[Tooltip("Optional LevelBlock that will always appear last in the section")]
		public LevelBlock lastBlock;

		[Tooltip("Array of LevelBlocks to build the section from")]
		public LevelBlock[] blocks;

		Transform activeBlocks;
		Transform blockPool;

		int blockCount;

		[Tooltip("Total number of blocks to generate in this section")]
		public float sectionLength = 10f;
		[Tooltip("Should the z-rotation of the blocks be randomised?")]
		public bool randomiseRotation = true;

		public void Initialise () {
			if (blocks.Length == 0) {
				Debug.LogError ("No LevelBlock objects found in section " + gameObject.name);
				return;
			}
			activeBlocks = new GameObject ("ActiveBlocks").transform;
			activeBlocks.SetParent (transform);
			blockPool = new GameObject ("BlockPool").transform;
			// The pool is inactive so its template copies stay hidden; clones keep their own
			// active state and show once parented under ActiveBlocks.
			blockPool.gameObject.SetActive (false);
			blockPool.SetParent (transform);
			// Pool order is first block, then last block, then the regular blocks, and
			// GenerateBlock relies on these indices. Each optional end block adds one to
			// sectionLength, so sectionLength 10 with both ends becomes 12 blocks: 1 first, 10
			// random, 1 last.
			if (firstBlock != null) {
				InitBlock (firstBlock);
				sectionLength++;
			}
			if (lastBlock != null) {
				InitBlock (lastBlock);
				sectionLength++;
			}
			for (int i=0; i<blocks.Length; i++) {
				InitBlock (blocks [i]);
			}
		}

		void InitBlock (LevelBlock blockPrefab) {
			var block = (LevelBlock)Instantiate (blockPrefab);
			block.CalcBounds ();

			var meshes = block.GetComponentsInChildren<MeshFilter>();
			// Bounds.Expand grows the size by the given amount, so each side moves out by one
			// BendAmplitude (10 by default).
			float bend = 2F * GameManager.LevelManager.BendAmplitude;
			Texture2D tex = SkinManager.instance.GetTexture2D (AssemblyCSharp.ToTheFuture.Scripts.Constants.current_using_tunnelskin);
			for (int i=0; i<meshes.Length; i++) {
				var mesh = meshes[i].mesh;
				var bounds = mesh.bounds;
				bounds.Expand (bend);
				mesh.bounds = bounds;
				if (tex != null) {
					Material m = meshes [i].GetComponent<Renderer> ().material;
					if (meshes [i].gameObject.name.Contains ("Tunnel")
						|| meshes [i].gameObject.name.Contains ("Outside") || meshes [i].gameObject.name.Contains("Pipe")) {
						m.mainTexture = tex;
						// Meshes named Tunnel, Outside or Pipe get the current skin texture,
						// tinted cyan for the first skin id and white for any other.
						if (PlayerPrefs.GetString (Constants.TUNNNEL_SKIN) == Constants.tunnel_skin_ids [0]) {
							m.color = new Color32 (0, 255, 244, 255);
						} else {
							m.color = new Color32 (255, 255, 255, 255);
						}
					}
				}
			}

			block.transform.SetParent (blockPool);
		}

		public void Reset () {
			blockCount = 0;
		}

		public void StartSection () {
			Reset ();
		}

		public LevelBlock GenerateBlock (float zPos) {
			int blockIdx = 0;
			// The first block is chosen when blockCount is 0, and the last block on the final
			// count (index 1 if a first block sits before it). Otherwise a random regular block is
			// drawn; Random.Range excludes its upper bound. With both ends and sectionLength 12,
			// count 0 gives 0, count 11 gives 1, and counts 1 to 10 draw from 2 up to childCount -
			// 1.
			if (blockCount == 0 && firstBlock != null) blockIdx = 0;
			else if (blockCount == sectionLength-1 && lastBlock != null) blockIdx = firstBlock != null ? 1 : 0;
			else {
				int startIdx = 0;
				if (firstBlock != null) startIdx++;
				if (lastBlock != null) startIdx++;
				blockIdx = Random.Range (startIdx, blockPool.childCount);
			}

			var prefab = blockPool.GetChild (blockIdx);
			var newBlock = (Transform)Instantiate (prefab);
			newBlock.SetParent (activeBlocks);

			newBlock.position = zPos * Vector3.forward;
			if (randomiseRotation) {
				// Rotations are multiples of 45 degrees, from 0 to 315.
				newBlock.localEulerAngles = Random.Range (0, 8) * 45f * Vector3.forward;
			}

			var levelBlock = newBlock.GetComponent<LevelBlock> ();
			if (levelBlock.name.Contains ("Tunnel")
				|| levelBlock.name.Contains ("Outside") || levelBlock.name.Contains("Pipe")) {
				levelBlock.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = SkinManager.instance.GetTexture2D (AssemblyCSharp.ToTheFuture.Scripts.Constants.current_using_tunnelskin);
				// The skin texture and tint are re-applied to the clone and its direct children,
				// defaulting to the first skin id when none is saved.
				if (PlayerPrefs.GetString (Constants.TUNNNEL_SKIN, Constants.tunnel_skin_ids [0]) == Constants.tunnel_skin_ids [0]) {
					levelBlock.gameObject.GetComponent<MeshRenderer> ().material.color = new Color32 (0, 255, 244, 255);
				} else {
					levelBlock.gameObject.GetComponent<MeshRenderer> ().material.color = new Color32 (255, 255, 255, 255);
				}
			} 
			for (int i = 0; i < levelBlock.transform.childCount; i++) {
				if (levelBlock.transform.GetChild (i).gameObject.name.Contains ("Tunnel")
					|| levelBlock.transform.GetChild (i).gameObject.name.Contains ("Outside") || levelBlock.transform.GetChild(i).name.Contains ("Pipe")) {
					levelBlock.transform.GetChild (i).gameObject.GetComponent<MeshRenderer> ().material.mainTexture = SkinManager.instance.GetTexture2D (AssemblyCSharp.ToTheFuture.Scripts.Constants.current_using_tunnelskin);

					if (PlayerPrefs.GetString (Constants.TUNNNEL_SKIN, Constants.tunnel_skin_ids [0]) == Constants.tunnel_skin_ids [0]) {
						levelBlock.transform.GetChild (i).gameObject.GetComponent<MeshRenderer> ().material.color = new Color32 (0, 255, 244, 255);
					} else {
						levelBlock.transform.GetChild (i).gameObject.GetComponent<MeshRenderer> ().material.color = new Color32 (255, 255, 255, 255);
					}
				}
			}
			blockCount++;

			return levelBlock;
		}

		public bool IsSectionCompleted () {
			// Counts blocks since the last Reset, so GenerateBlock still returns blocks after this
			// turns true.
			return blockCount >= sectionLength;
		}
	}
}
