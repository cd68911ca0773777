/*
 * Two static ingot counts for continuing a game, each starting at 1.
 */
using UnityEngine;

public class GameData : MonoBehaviour {

	void Awake () {
	
	}
	
	public static int ContinueGameNeedIngot=1;
	public static int ContinueGameRestIngot=1;
}
