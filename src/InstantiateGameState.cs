using UnityEngine;

/// <summary>
/// Ensures one named, persistent GameState exists without replacing an existing one.
/// </summary>
public class InstantiateGameState : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Create the persistent GameState object if there isn't one yet.
		GameObject obj = GameObject.Find("GameState");
		if (obj == null) {
			obj = new GameObject ();
			DontDestroyOnLoad (obj);
			obj.AddComponent<GameState> ();
			obj.name = "GameState";
		}
	}
}
