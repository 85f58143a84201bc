/*
 * Frees the cursor on the game-over screen. OK destroys the persistent GameState so its score and
 * health do not carry over, then loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverMenu : MonoBehaviour 
{
	public Button okText;

	void Start() 
	{
		okText = okText.GetComponent<Button>();
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
	}

	public void OkPressed () 
	{
		GameObject obj = GameObject.Find("GameState");
		if (obj) {
			Destroy(obj);
		}

		SceneManager.LoadScene ("MainMenu");	
	}
}
