/*
 * Builds the endless curved tunnel. Start gathers the LevelSections under the NormalModeLevel,
 * CreateModeLevel and BonusModeLevel children, and StartGame picks the section set and starting
 * section for a level. Each Update moves the active blocks toward the camera, deletes passed ones
 * and asks the current section for new blocks until the tunnel reaches tunnelLength ahead. The
 * accumulated distance drives CalcOffset's bend and goes to global shader values. Start must run
 * before StartGame or Update.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp.ToTheFuture.Scripts;

namespace VelnoLia.TunnelRush {
	/// <summary>
	/// LevelManager manages the logic for the way the level is generated
	/// </summary>
	public class LevelManager : MonoBehaviour {

		public int LocalLevelIndex;
		public string LocalTargetLevelPanel;

		/// <summary>
		/// List the LevelSection prefabs
		/// </summary>
		LevelSection[] OriLevelSections;	//原始创想
		LevelSection[] CreateLevelSections;	//创想
		LevelSection[] BonusLevelSections;	//bonus 关

		List<LevelBlock> activeBlocks;
		int currentSectionIdx;
		/// <summary>
		/// currentZ is the z at which the next block will be placed; it drops by the distance
		/// travelled each frame and grows by each generated block's length.
		/// </summary>
		float currentZ;
		float zOffset;
		Vector3 cameraOffset;
		PlayerControl player;
		static LevelManager instance;
		public float TotalDistance { get { return zOffset; } }
		public float BendAmplitude { get { return bendAmp; } }
		public float TunnelLength { get { return tunnelLength; } }
		public Vector3 CameraOffset { get { return cameraOffset; } }

		[Tooltip("Visible length of the tunnel")]
		public float tunnelLength = 500f;

		[Tooltip("How 'bendy' is the tunnel")]
		public float bendFreq = 0.1f;
		[Tooltip("How large are the bends in the tunnel")]
		public float bendAmp = 10f;

		/// <summary>
		/// Enables/disables the creation of the level
		/// Useful for when the user reaches a "SectionBreak" at a pause in the tunnel between gaps
		/// </summary>
		/// <value><c>true</c> if enable generation; otherwise, <c>false</c>.</value>
		bool enableGeneration = true;
		public bool EnableGeneration { 
			get { return enableGeneration; }
			// The setter writes to the instance registered in Start, not necessarily this object,
			// so it needs Start to have run.
			set { LevelManager.instance.enableGeneration = value; }
		}

		// Use this for initialization
		void Awake () {
			LocalTargetLevelPanel = Constants.level_panels [0];
		}

		void Start () {
			LevelManager.instance = this;

			//获取场景 NormalModeLevel 下的所有关卡
			OriLevelSections 	= transform.Find("NormalModeLevel").GetComponentsInChildren<LevelSection>();
			//获取场景 CreateModeLevel 下的所有关卡
			CreateLevelSections = transform.Find("CreateModeLevel").GetComponentsInChildren<LevelSection>();
			//获取场景 BonusModeLevel 下的所有关卡
			BonusLevelSections 	= transform.Find("BonusModeLevel").GetComponentsInChildren<LevelSection>();

			player = FindObjectOfType<PlayerControl>();

			activeBlocks = new List<LevelBlock> ();
			for (int i=0; i<OriLevelSections.Length; i++) {
				OriLevelSections [i].Initialise ();
			}
			for (int i=0; i<CreateLevelSections.Length; i++) {
				CreateLevelSections [i].Initialise ();
			}
			for (int i=0; i<BonusLevelSections.Length; i++) {
				BonusLevelSections [i].Initialise ();
			}

			// With the default tunnelLength of 500 the fog starts at 350 and is complete at 500,
			// the distance at which new blocks appear.
			RenderSettings.fogStartDistance = 0.7f * tunnelLength;
			RenderSettings.fogEndDistance = tunnelLength;
			RenderSettings.fog = true;

			enableGeneration = true;
		}

		void OnDestroy () {
			// Reset the very important shader values to defaults on destroy so that editor graphics don't get messed up
			Shader.SetGlobalFloat ("_ZOffset", 0f);
			Shader.SetGlobalFloat ("_Bend", 0f);
			Shader.SetGlobalFloat ("_BendFreq", 1f);
			Shader.SetGlobalVector ("_CameraOffset", Vector3.zero);
		}

		/// <summary>
		/// Reset this instance.
		/// ie. when the level is restarted
		/// </summary>
		public void Reset () {
			currentZ = 0f;
			zOffset = 0f;
			// Section 0 is used only if StartGame leaves the index here; once Update wraps the
			// index it restarts at 1 or 2.
			currentSectionIdx = 0;

			enableGeneration = true;

			for (int i=0; i<OriLevelSections.Length; i++) {
				OriLevelSections [i].Reset ();
			}
			for (int i=0; i<CreateLevelSections.Length; i++) {
				CreateLevelSections [i].Reset ();
			}
			for (int i=0; i<BonusLevelSections.Length; i++) {
				BonusLevelSections [i].Reset ();
			}
			for (int i=0; i<activeBlocks.Count; i++) {
				Destroy (activeBlocks [i].gameObject);
			}
			activeBlocks.Clear ();
		}

		/// <summary>
		/// Starts the game.
		/// </summary>
		public void StartGame (int LevelIndex, string TargetLevelPanel) {
			// Reset zeroes every section's block count and clears the tunnel first. The speed
			// factors below multiply the player's current SpeedMultiplier, so they compound with
			// whatever value it already holds.
			Reset ();
			LocalLevelIndex = LevelIndex;
			LocalTargetLevelPanel = TargetLevelPanel;
			if (TargetLevelPanel == AssemblyCSharp.ToTheFuture.Scripts.Constants.level_panels [0]) {
				switch (LevelIndex) {
				case 0:
					currentSectionIdx = 1;
					break;
				case 1:
					currentSectionIdx = 3;
					player.SpeedMultiplier *= 1.2f;
					break;
				case 2:
					currentSectionIdx = 4;
					player.SpeedMultiplier *= 1.4f;
					break;
				case 3:
					currentSectionIdx = 1;
					break;
				default:
					break;
				}
				OriLevelSections [currentSectionIdx].StartSection ();
			} else if (TargetLevelPanel == AssemblyCSharp.ToTheFuture.Scripts.Constants.level_panels [1]) {
				// Cases 1, 2 and 3 return before the shared StartSection call, relying on Reset
				// having already zeroed every section. Case 1 starts its section in
				// OriLevelSections because Update draws levels 1 and 2 of this panel from that
				// set.
				switch (LevelIndex) {
				case 0:
					currentSectionIdx = 1;
					LineColorView.instance.BeginLastEffectTimer (10000f);
					LineColorView.instance.lastEffectFlag = true;
					GameObject.Find ("PlayerControl").GetComponent<PlayerControl> ().movBallUsingFlag = true;
					BagView.instance.gameObject.SetActive (false);
					break;
				case 1:
					currentSectionIdx = 1;
					GameObject.Find ("PlayerControl").GetComponent<PlayerControl>().GravityOpenFlag = true;
					BagView.instance.gameObject.SetActive (false);
					OriLevelSections [currentSectionIdx].StartSection ();
					return;
				case 2:
					currentSectionIdx = 1;
					GameObject.Find ("GameManager").GetComponent<GameManager> ().SpecialTimeFlag = true;
					BagView.instance.gameObject.SetActive (false);
					return;
				case 3:
					// Indices 8 and 15 address CreateLevelSections, so that set needs at least 9
					// and 16 sections for these levels.
					currentSectionIdx = 8;
					player.SpeedMultiplier *= 1.2f;
					GameObject.Find ("GameManager").GetComponent<GameManager> ().StoneFlag = true;
					BagView.instance.gameObject.SetActive (false);
					return;
				case 4:
					currentSectionIdx = 15; 
					break;
				default:
					break;
				}
				CreateLevelSections [currentSectionIdx].StartSection ();
			} else if (TargetLevelPanel == Constants.level_panels[2]) {
				switch (LevelIndex) {
				case 0:
					currentSectionIdx = 2;
					player.SpeedMultiplier *= 1.4f;
					GameObject.Find ("GameManager").GetComponent<GameManager> ().FlagInsCrystal = true;
					BagView.instance.gameObject.SetActive (false);
					break;
				case 1:
					currentSectionIdx = 1;
					player.SpeedMultiplier *= 1.4f;
					GameObject.Find ("GameManager").GetComponent<GameManager> ().FlagItemsInBag = true;
					BagView.instance.gameObject.SetActive (false);
					break;
				default:
					break;
				}
				OriLevelSections [currentSectionIdx].StartSection ();
			}
		}

		/// <summary>
		/// Returns the sideways and vertical bend at depth zPos, phased by the total distance so
		/// the curve scrolls as the player advances. Sines at 1, 1.77, 0.57 and 0.31 times the
		/// phase are mixed and scaled by bendAmp; at phase 0 every sine is 0, giving (10, 0, 0)
		/// with the default bendAmp.
		/// </summary>
		public Vector3 CalcOffset (float zPos) {
			float offsetT = 0.01f * bendFreq * (zPos + zOffset);
			float c1 = Mathf.Sin (offsetT);
			float c2 = Mathf.Sin (offsetT * 1.77f);
			float c3 = Mathf.Sin (offsetT * 0.57f);
			float c4 = Mathf.Sin (offsetT * 0.31f);
			float x = 1f + c3*(c1*c2) - c1*c3 + c4;
			float y = c3*c2 - c1*c4;
			return bendAmp * new Vector3 (x, y, 0f);
		}
	
		// Update is called once per frame
		void Update () {

			float s = player.Speed;
			if (GameManager.CurrentState == GameManager.GameState.Stopped) {
				// While stopped the tunnel keeps scrolling at a fixed 20 units per second.
				s = 20f;
			}
			float v = s * Time.deltaTime;
			currentZ -= v;

			for (int i=0; i<activeBlocks.Count; i++) {
				LevelBlock block = activeBlocks[i];
				Transform t = block.transform;
				t.Translate (v * Vector3.back);
				// A block is removed once its position lies more than its own length behind the
				// origin; i-- keeps the loop from skipping the element that shifted into slot i.
				if (t.position.z < -block.BlockLength) {
					activeBlocks.Remove (block);
					Destroy (block.gameObject);
					i--;
				}
			}
        
			// Each pass places one block at currentZ and advances it by that block's length: with
			// currentZ at 480 and 50-long blocks, one block is added and currentZ becomes 530.
			// While generation is disabled currentZ keeps falling, so re-enabling can add several
			// blocks in one frame.
			while (enableGeneration && currentZ < tunnelLength ) {
				//根据不同的关卡获取不同的关卡集合
				if (LocalTargetLevelPanel == Constants.level_panels[0]) {
					LevelBlock block = OriLevelSections [currentSectionIdx].GenerateBlock (currentZ);

					activeBlocks.Add (block);
					currentZ += block.BlockLength;
					
					if (OriLevelSections [currentSectionIdx].IsSectionCompleted()) {
						currentSectionIdx++;
						if (currentSectionIdx == OriLevelSections.Length) {
							currentSectionIdx = 1;
						}
						OriLevelSections [currentSectionIdx].StartSection ();
					}
				} else if (LocalTargetLevelPanel == Constants.level_panels[1]) {
					var currentLevelSections = CreateLevelSections;
					// Levels 1 and 2 of this panel run on the original sections, matching the set
					// StartGame started for level 1.
					if (LocalLevelIndex == 1 || LocalLevelIndex ==2) {
						currentLevelSections = OriLevelSections;
					}
					LevelBlock block = currentLevelSections [currentSectionIdx].GenerateBlock (currentZ);
					activeBlocks.Add (block);
					currentZ += block.BlockLength;

					if (currentLevelSections [currentSectionIdx].IsSectionCompleted ()) {
						currentSectionIdx++;
						if (currentSectionIdx == currentLevelSections.Length) {
							currentSectionIdx = 1;
						}
						currentLevelSections [currentSectionIdx].StartSection ();
					}
				} else if (LocalTargetLevelPanel == Constants.level_panels[2]) {
					LevelSection[] currentLevelSections = OriLevelSections;
					currentLevelSections = OriLevelSections;

					LevelBlock block = currentLevelSections [currentSectionIdx].GenerateBlock (currentZ);
					activeBlocks.Add (block);
					currentZ += block.BlockLength;

					if (currentLevelSections [currentSectionIdx].IsSectionCompleted()) {
						// This panel steps two sections at a time and wraps to 2 for level 0 or to
						// 1 otherwise, so level 0 stays on even indices and level 1 on odd ones:
						// with 7 sections, level 0 cycles 2, 4, 6, 2.
						currentSectionIdx+=2;
						if (currentSectionIdx >= currentLevelSections.Length) {
							if (LocalLevelIndex == 0) {
								currentSectionIdx = 2;
							} else {
								currentSectionIdx = 1;
							}
						}
						currentLevelSections [currentSectionIdx].StartSection ();
					}
				}
			}

			zOffset += v;

			// The bend at depth 0; PositionInTunnel subtracts it from each object's own bend, so
			// objects are placed relative to it.
			cameraOffset = CalcOffset (0f);

			Shader.SetGlobalFloat ("_ZOffset", zOffset);
			Shader.SetGlobalFloat ("_Bend", bendAmp);
			Shader.SetGlobalFloat ("_BendFreq", bendFreq);
			Shader.SetGlobalVector ("_CameraOffset", cameraOffset);
		}
	}
}
