/*
 * Shows the persistent GameState's score as "N points" on each GUI event, looking it up every
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFinalScore : MonoBehaviour {
	public Text scoreText;

	void OnGUI()
	{
		GameObject obj = GameObject.Find("GameState");
		if (obj) {
			GameState gameState = obj.GetComponent<GameState> ();
			if (gameState) {
				scoreText.text = gameState.score + " points";
			}
		}
	}
}
