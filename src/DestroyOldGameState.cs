using UnityEngine;

public class DestroyOldGameState : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// This finds all old game states and destroys them. That way, if there was a game state there in the very beginning before the
		// intro animation, it will still get destroyed and not screw up the game state here.
		GameObject gameObj;
		// Find returns only active objects named "GameState"; DestroyImmediate makes sure the next
		// Find doesn't return the same one again.
		while ((gameObj = GameObject.Find("GameState"))) {
			DestroyImmediate (gameObj);
		}

		// Create a fresh object holding a new GameState.
		gameObj = new GameObject ();
		gameObj.name = "GameState";
		gameObj.AddComponent<GameState> ();
	}
}
