/*
 * Escape pauses the game by showing the exit canvas, freeing the cursor and setting the time scale
 * to zero. No resumes play, and Yes unpauses, destroys the persistent GameState and loads the main
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitMenuHandler : MonoBehaviour 
{
	public Canvas exitMenu;

	void Start()
	{
		exitMenu = exitMenu.GetComponent<Canvas>();
		exitMenu.enabled = false;
	}

	void Update()
	{
		// The time-scale check keeps Escape from reopening the menu while the game is already
		// paused.
		if (Time.timeScale > 0 && Input.GetKey (KeyCode.Escape)) {
			exitMenu.enabled = true;
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Time.timeScale = 0;
		}
	}
	public void NoPressed () 
	{
		exitMenu.enabled = false;
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		Time.timeScale = 1;
	}
	public void YesPressed () 
	{
		Time.timeScale = 1;
		// Removing the persistent GameState keeps it from running on into the next level.
		GameObject obj = GameObject.Find("GameState");
		if (obj) {
			Destroy(obj);
		}
		SceneManager.LoadScene ("MainMenu");	
	}
}
