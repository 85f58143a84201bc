/*
 * Runs the level flow as a state machine on a GameState object that survives scene loads. Start
 * resets score and health and finds the scene's index in the level list. Update fades in once the
 * scene has loaded, then waits while any Spawn-tagged spawner has enemies left or any Enemy-tagged
 * object exists. After that it fades out and loads the next level. After the last level, or
 * straight away in a scene with a GameOver canvas, it shows that canvas paused or switches to the
 * GameWon scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameState : MonoBehaviour {
	public enum States {
		Loading,
		FadeIn,
		FadeOut,
		GameRunning,
		NextLevel,
		GameWon,
		GameLost,
		GameOver
	}

	public States state;
	public Canvas gameOverMenu;

	/// <summary>
	/// The campaign order: currentLevel indexes this array, and levels.Length stands for a scene
	/// that is not in it.
	/// </summary>
	private string[] levels = { "Level01", "Level02", "Level03", "Level04", "Level05" };
	private int currentLevel;
	private float fadeDuration = 1.5f;
	private float fadeLeft;

	public int score { get; set; }
	public int health { get; set; }

	void Start () {
		Debug.Log ("Started GameState in scene: " + SceneManager.GetActiveScene ().name);
		score = 0;
		health = 3;
		DontDestroyOnLoad (this.gameObject);
		if (GameObject.Find ("GameOver")) {
			gameOverMenu = GameObject.Find ("GameOver").GetComponent<Canvas> ();
			gameOverMenu.enabled = false;
		}
		// Defaults to levels.Length so an unlisted scene skips the name check in Loading; in
		// Level03 the loop sets it to 2.
		currentLevel = levels.Length;
		for (int i = 0; i < levels.Length; i++) {
			if (SceneManager.GetActiveScene().name == levels[i]) {
				currentLevel = i;
				break;
			}
		}
	}

	/// <summary>
	/// Returns false when no Image is named Fade, but the state still becomes FadeIn. fadeLeft is
	/// then zero or below, so the next Update moves straight on to GameRunning.
	/// </summary>
	bool StartFadeIn() {
		state = States.FadeIn;
		Image[] fades = FindObjectsOfType (typeof(Image)) as Image[];
		if (fades.Length > 0) {
			foreach (Image fade in fades) {
				if (fade.name == "Fade")
				{
					fade.CrossFadeAlpha (0, fadeDuration, false);
					fadeLeft = fadeDuration;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Fades the Fade image toward opaque; on false the caller skips the wait and goes straight to
	/// NextLevel.
	/// </summary>
	bool StartFadeOut() {
		state = States.FadeOut;
		Image[] fades = FindObjectsOfType (typeof(Image)) as Image[];
		if (fades.Length > 0) {
			foreach (Image fade in fades) {
				if (fade.name == "Fade")
				{
					fade.CrossFadeAlpha (1, fadeDuration, false);
					fadeLeft = fadeDuration;
					return true;
				}
			}
		}
		return false;
	}

	void Update () {
		if (state == States.Loading) {
			// A scene outside the list (currentLevel == levels.Length) has no expected name to check.
			if ((currentLevel == levels.Length || SceneManager.GetActiveScene().name == levels [currentLevel]) && SceneManager.GetActiveScene().isLoaded) {
				StartFadeIn ();
			}
		} else if (state == States.FadeIn) {
			fadeLeft -= Time.deltaTime;
			if (fadeLeft < 0) {
				state = States.GameRunning;
			}
		} else if (state == States.FadeOut) {
			fadeLeft -= Time.deltaTime;
			if (fadeLeft < 0) {
				state = States.NextLevel;
			}
		} else if (state == States.GameRunning) {
			// check to see if the level is done
			// spawners are done (if they're still spawning stuff do something else)
			bool spawnersDone = true;
			GameObject[] spawns = GameObject.FindGameObjectsWithTag ("Spawn");
			foreach (GameObject spawn in spawns) {
				Enemy spawner = spawn.GetComponent<Enemy> ();
				if (spawner.enemiesLeft > 0) {
					spawnersDone = false;
					break;
				}
			}
			// there aren't going to be any more enemies.
			if (GameObject.FindGameObjectWithTag("Enemy")) {
				spawnersDone = false;
			}
			if (spawnersDone) {
				if (!StartFadeOut ()) {
					state = States.NextLevel;
				}
			}
		} else if (state == States.NextLevel) {
			// A scene with a GameOver canvas ends the run after its first clear instead of
			// advancing.
			if (gameOverMenu) {
				state = States.GameOver;
			} else {
				// From Level05 (index 4) this becomes 5, equal to levels.Length, so the run ends;
				// an unlisted scene goes from 5 to 6 and also ends.
				currentLevel = currentLevel + 1;
				if (currentLevel < levels.Length) {
					Debug.Log ("Loading level: " + levels [currentLevel]);
					SceneManager.LoadScene (levels [currentLevel]);
					// Loading waits until the new scene is active and loaded before fading in.
					// Start does not run again on this persistent object, so score and health
					// carry over.
					state = States.Loading;
				} else {
					state = States.GameOver;
				}
			}
		} else if (state == States.GameWon) {
			// The name check stops LoadScene from being called again every frame once GameWon is
			// active.
			if (SceneManager.GetActiveScene().name != "GameWon") {
				SceneManager.LoadScene ("GameWon");
			}
		} else if (state == States.GameLost) {
			if (SceneManager.GetActiveScene().name != "GameLost") {
				SceneManager.LoadScene ("GameLost");
			}
		} else if (state == States.GameOver) {
			if (gameOverMenu) {
				// The enabled check makes the pause and cursor release happen once, not every
				// frame.
				if (!gameOverMenu.enabled) {
					Time.timeScale = 0;
					Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
					gameOverMenu.enabled = true;
				}
			} else {
				state = States.GameWon;
			}
		}
	}
		
	void OnGUI() {
	}
}
