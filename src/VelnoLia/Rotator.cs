/*
 * Spins its transform about axis at speed degrees per second, scaled by frame time. In Awake, for
 * one particular level panel and level index, it may reverse direction.
 */
using UnityEngine;
using AssemblyCSharp.ToTheFuture.Scripts;
using VelnoLia.TunnelRush;

namespace VelnoLia
{
	public class Rotator : MonoBehaviour
	{
		[Tooltip("Rotation Speed in degrees per second")]
		public
		float speed = 100f;

		[Tooltip("Axis to rotate about")]
		public
		Vector3 axis = Vector3.forward;

		void Awake()
		{
			// Requires a scene object named LevelManager that carries a LevelManager component.
			// The test matches level_panels[1] together with LocalLevelIndex 3.
			if (GameObject.Find ("LevelManager").GetComponent<LevelManager> ().LocalTargetLevelPanel == Constants.level_panels [1] && GameObject.Find ("LevelManager").GetComponent<LevelManager> ().LocalLevelIndex == 3)//信念模式第4关changdi3
			{
				// Integer Random.Range excludes its upper bound, so turn is 0, 1 or 2, and the
				// direction flips with a one-in-three chance.
				int turn = UnityEngine.Random.Range (0,3);
				if(turn == 0)
				{
					speed*=-1;
				}
			}

		}

		void Update ()
		{
			transform.Rotate (axis * speed * Time.deltaTime);
		}
	}
}
