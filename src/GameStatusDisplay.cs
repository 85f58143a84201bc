/*
 * Writes the persistent GameState's score and health into two optional Text labels on each GUI
 * event, skipping any that are missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStatusDisplay : MonoBehaviour {
	public Text scoreText;
	public Text healthText;

	private GameState gameState;

	void Start() {
		GameObject obj = GameObject.Find("GameState");
		if (obj) {
			gameState = obj.GetComponent<GameState> ();
		}
	}

	void OnGUI()
	{
		if (gameState) {
			if (scoreText) {
				scoreText.text = "Score: " + gameState.score;
			}
			if (healthText) {
				healthText.text = "Health: " + gameState.health;
			}
		}
	}
}
