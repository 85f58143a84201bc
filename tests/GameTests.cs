/*
 * Checks the game's scripts one at a time and then whole scenes, all run through the engine in
 * Host. The constructor wipes Host's static state and registers Program's scene builders again, so
 * each test starts empty. Each test then builds objects with the helpers, steps Host.Frame, which
 * is 0.02 seconds of game time at timeScale 1, and asserts on components, counts or Host's
 * recorded output. The last tests load the scenes that Program builds and play them with Fire1
 * held, so they depend on Program's level layout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test; Reset also seeds
	/// Random with 0, so spawn positions repeat from run to run.
	/// </summary>
	public GameTests () {
		Host.Reset ();
		Program.BuildScenes ();
	}

	static T Add<T> (string name = "Thing") where T : Component, new () {
		GameObject obj = new GameObject ();
		obj.name = name;
		return obj.AddComponent<T> ();
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			Host.Frame ();
		}
	}

	/// <summary>
	/// The key counts as just pressed only during this one frame, since Frame clears keysDown at
	/// its end, and it is released afterwards so the next Press is a new press.
	/// </summary>
	static void Press (KeyCode key) {
		Host.SetKey (key, true);
		Host.Frame ();
		Host.SetKey (key, false);
	}

	/// <summary>
	/// Counts scene objects by name through their Transforms; prefabs are left out, and so are
	/// destroyed objects, since Kill removes them from Host.
	/// </summary>
	static int Count (string name) => Object.FindObjectsOfType (typeof (Transform)).Count (t => t.name == name);

	static GameState NewGameState () {
		GameState state = Add<GameState> ("GameState");
		Host.Frame ();
		return state;
	}

	[Fact]
	public void MouseLookTurnsWithinLimitsAndRestoresCursor () {
		MouseLook look = Add<MouseLook> ();
		Host.SetAxis ("Mouse Y", -100);
		Host.SetAxis ("Mouse X", 100);
		Host.Frame ();
		Assert.Equal (CursorLockMode.Locked, Cursor.lockState);
		// Large mouse inputs in one frame leave pitch at 60 and yaw at 25; two frames of the
		// opposite pitch input give 300, that is -60, and with timeScale 0 yaw stays at 25.
		Assert.Equal (60, look.transform.rotation.eulerAngles.x, 2);
		Assert.Equal (25, look.transform.rotation.eulerAngles.y, 2);
		Host.SetAxis ("Mouse Y", 100);
		Frames (2);
		Assert.Equal (300, look.transform.rotation.eulerAngles.x, 2);
		Time.timeScale = 0;
		Host.SetAxis ("Mouse X", -100);
		Host.Frame ();
		Assert.Equal (25, look.transform.rotation.eulerAngles.y, 2);
		Object.DestroyImmediate (look.gameObject);
		Assert.Equal (CursorLockMode.None, Cursor.lockState);
	}

	[Fact]
	public void RockingBoatSwingsWithinHalfItsStrength () {
		RockingBoat boat = Add<RockingBoat> ();
		boat.strength = new Vector3 (10, 0, 10);
		boat.speed = new Vector3 (1, 0, 1);
		// After 100 frames of settling, 200 frames cover 4 seconds; angles come back in 0..360, so
		// 355 is read as -5, and for a strength of 10 the swing on x and z must peak between 4.5
		// and 5.5 either way.
		Frames (100);
		Vector3[] seen = Enumerable.Range (0, 200).Select (i => { Host.Frame (); return boat.transform.rotation.eulerAngles; }).ToArray ();
		foreach (float[] angles in new [] { seen.Select (e => e.x).ToArray (), seen.Select (e => e.z).ToArray () }) {
			float[] signed = angles.Select (a => a > 180 ? a - 360 : a).ToArray ();
			Assert.InRange (signed.Max (), 4.5f, 5.5f);
			Assert.InRange (signed.Min (), -5.5f, -4.5f);
		}
	}

	[Fact]
	public void GunStuffDrawsReticuleOnlyWhileRunning () {
		Texture reticule = new Texture ();
		Add<GunStuff> ().reticule = reticule;
		Host.Frame ();
		Assert.Same (reticule, Host.drawnTexture);
		// The 16 by 16 reticule is centred on the 1920 by 1080 screen: 960 - 8 = 952 and 540 - 8 =
		// 532.
		Assert.Equal (new Rect (952, 532, 16, 16), Host.drawnRect);
		Time.timeScale = 0;
		Host.Frame ();
		Assert.Null (Host.drawnTexture);
	}

	[Fact]
	public void StatusDisplayAndFinalScoreShowTheGameState () {
		GameState state = Add<GameState> ("GameState");
		GameStatusDisplay hud = Add<GameStatusDisplay> ();
		hud.scoreText = Add<Text> ();
		hud.healthText = Add<Text> ();
		ShowFinalScore final = Add<ShowFinalScore> ();
		final.scoreText = Add<Text> ();
		Host.Frame ();
		state.score = 7;
		Host.Frame ();
		Assert.Equal ("Score: 7", hud.scoreText.text);
		Assert.Equal ("Health: 3", hud.healthText.text);
		Assert.Equal ("7 points", final.scoreText.text);
	}

	[Fact]
	public void GunFiresFromItsPoseOncePerDelayWhenRunning () {
		GameState state = NewGameState ();
		new GameObject ().tag = "Enemy";
		GunControls gun = Add<GunControls> ();
		gun.transform.position = new Vector3 (1, 2, 3);
		gun.transform.rotation = Quaternion.Euler (new Vector3 (0, 90, 0));
		gun.fireDelay = 0.1f;
		gun.projectile = Host.Prefab ("Shot");
		gun.projectile.AddComponent<Rigidbody> ();
		Host.SetAxis ("Fire1", 1);
		Frames (3);
		Assert.Equal (0, Count ("Shot"));
		state.state = GameState.States.GameRunning;
		Host.Frame ();
		GameObject shot = GameObject.Find ("Shot");
		Assert.Equal (gun.transform.rotation, shot.transform.rotation);
		// The gun is yawed 90 degrees, so it faces +x and the shot leaves at 20 units a second
		// along x.
		Assert.Equal (20, shot.GetComponent<Rigidbody> ().velocity.x, 3);
		Assert.Equal (1.4f, shot.transform.position.x, 3);
		Assert.Equal (3, shot.transform.position.z, 3);
		// fireDelay 0.1 is five frames of 0.02 seconds, so the next four frames keep one shot and
		// the fifth adds the second.
		Frames (4);
		Assert.Equal (1, Count ("Shot"));
		Frames (1);
		Assert.Equal (2, Count ("Shot"));
	}

	[Fact]
	public void ProjectileDamagesEnemiesOnceStopsOnGroundAndSplashes () {
		GameObject explosion = Host.Prefab ("Boom"), splash = Host.Prefab ("Splash");
		KillableEnemy enemy = Add<KillableEnemy> ();
		enemy.health = 3;
		enemy.gameObject.tag = "Enemy";
		enemy.gameObject.AddComponent<Collider> ();
		enemy.gameObject.AddComponent<Collider> ();
		enemy.transform.position = new Vector3 (0, 2, 5);
		Collider ground = Add<Collider> ();
		ground.gameObject.tag = "Ground";
		ground.transform.position = new Vector3 (0, 2, -5);
		ProjectileCollision Shoot (Vector3 velocity) {
			ProjectileCollision shot = Add<ProjectileCollision> ("Shot");
			shot.explosion = explosion;
			shot.splash = splash;
			shot.transform.position = new Vector3 (0, 2, 0);
			shot.gameObject.AddComponent<Collider> ();
			shot.gameObject.AddComponent<Rigidbody> ().velocity = velocity;
			return shot;
		}
		// From (0, 2, 0) at 20 units a second, the +z shot reaches the enemy at z 5 and the -z
		// shot reaches the ground at z -5 well within 15 frames, or 6 units of travel, while the
		// +x shot meets nothing and keeps falling.
		ProjectileCollision hit = Shoot (new Vector3 (0, 0, 20)), stopped = Shoot (new Vector3 (0, 0, -20)), dropped = Shoot (new Vector3 (20, 0, 0));
		Frames (15);
		Assert.False (hit || stopped);
		// The enemy has two colliders, yet health drops only from 3 to 2 and one explosion
		// appears, so a shot deals damage once.
		Assert.Equal (2, enemy.health);
		Assert.Equal (1, Count ("Boom"));
		Assert.True (dropped);
		Frames (30);
		Assert.False (dropped);
		Assert.Equal (1, Count ("Splash"));
	}

	[Fact]
	public void SpearSticksOnlyWhenItsTipMeetsHullOrDeck () {
		KillableEnemy boat = Add<KillableEnemy> ("Boat");
		boat.health = 5;
		foreach (string part in new [] { "Hull", "Mast" }) {
			Collider piece = Add<Collider> (part);
			piece.gameObject.tag = "Enemy";
			// Hull and Mast are both tagged Enemy, at z 0 and z 20; only the spear thrown at the
			// Hull may stick.
			piece.transform.position = new Vector3 (0, 10, part == "Hull" ? 0 : 20);
			piece.transform.parent = boat.transform;
		}
		SpearProjectile Throw (float z) {
			SpearProjectile spear = Add<SpearProjectile> ("Spear");
			spear.transform.position = new Vector3 (-5, 10, z);
			spear.gameObject.AddComponent<Rigidbody> ().velocity = new Vector3 (20, 0, 0);
			Collider tip = Add<Collider> ("Tip");
			tip.transform.parent = spear.transform;
			tip.transform.localPosition = new Vector3 (0, 0, 1);
			return spear;
		}
		// Both spears start at x -5 moving +x at 20 units a second; after 30 frames, or 12 units
		// of travel, the stuck one is parented to the boat short of x 0 and the other has flown
		// past x 5.
		SpearProjectile stuck = Throw (0), flying = Throw (20);
		Frames (30);
		Assert.Equal (4, boat.health);
		Assert.Same (boat.transform, stuck.transform.parent);
		Assert.True (stuck.transform.position.x < 0);
		Assert.Null (flying.transform.parent);
		Assert.True (flying.transform.position.x > 5);
	}

	[Fact]
	public void EnemyBurnsOnceScoresOnceAndSinks () {
		GameState state = NewGameState ();
		KillableEnemy boat = Add<KillableEnemy> ();
		boat.health = 3;
		boat.points = 4;
		boat.fire = Host.Prefab ("Fire");
		boat.transform.rotation = Quaternion.Euler (new Vector3 (0, 90, 0));
		Host.Frame ();
		// Of four hits on health 3, fire appears once as a child of the boat, and the 4 points are
		// added once although a hit comes after death.
		boat.TakeDamage (1);
		boat.TakeDamage (1);
		Assert.Equal (1, Count ("Fire"));
		Assert.Same (boat.transform, GameObject.Find ("Fire").transform.parent);
		boat.TakeDamage (1);
		boat.TakeDamage (1);
		Assert.Equal (4, state.score);
		Host.Frame ();
		// The boat faces +x after its 90 degree yaw; one frame after sinking it has moved forward
		// and down, and 40 frames later it is destroyed.
		Assert.True (boat.transform.position.x > 0 && boat.transform.position.y < 0);
		Frames (40);
		Assert.False (boat);
	}

	[Fact]
	public void MainMenuOpensAndClosesSubmenusAndStartsGames () {
		SceneManager.LoadScene ("MainMenu");
		Host.Frame ();
		MainMenuScript menu = GameObject.Find ("Menu").GetComponent<MainMenuScript> ();
		menu.AboutPressed ();
		Assert.True (menu.aboutMenu.enabled);
		Assert.False (menu.playText.interactable || menu.playCampaignText.interactable || menu.aboutText.interactable || menu.exitText.interactable);
		menu.AboutOkPressed ();
		Assert.False (menu.aboutMenu.enabled);
		Assert.True (menu.playText.interactable);
		menu.CopyrightPressed ();
		Press (KeyCode.Escape);
		Assert.False (menu.copyrightMenu.enabled);
		Press (KeyCode.Escape);
		Assert.True (menu.exitMenu.enabled);
		Assert.False (menu.playText.interactable);
		menu.NoPressed ();
		Assert.False (menu.exitMenu.enabled);
		menu.YesPressed ();
		Assert.True (Host.quitRequested);
		menu.PlayPressed ();
		Assert.True (menu.survivalMenu.enabled);
		menu.SurvivalOkPressed ();
		Host.Frame ();
		Assert.Equal ("TestScene", SceneManager.GetActiveScene ().name);
		SceneManager.LoadScene ("MainMenu");
		Host.Frame ();
		menu = GameObject.Find ("Menu").GetComponent<MainMenuScript> ();
		menu.PlayCampaignPressed ();
		Assert.True (menu.campaignMenu.enabled);
		menu.CampaignOkPressed ();
		Host.Frame ();
		Assert.Equal ("Level01", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void GameOverOkRemovesTheGameStateAndLoadsMainMenu () {
		NewGameState ();
		SceneManager.LoadScene ("GameWon");
		Host.Frame ();
		GameObject.Find ("GameOverMenu").GetComponent<GameOverMenu> ().OkPressed ();
		Host.Frame ();
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
		Assert.Null (GameObject.Find ("GameState"));
	}

	[Fact]
	public void SpawnerSendsBoatsWithItsSettingsAfterItsDelays () {
		TestSpawn spawner = Add<TestSpawn> ();
		spawner.transform.position = new Vector3 (10, 0, 10);
		spawner.delay = 0.1f;
		spawner.spawnDelay = 0.2f;
		spawner.enemiesLeft = 3;
		spawner.enemyHitPoints = 4;
		spawner.enemySpeed = 7;
		Transform path = new GameObject ().transform;
		path.name = "Path";
		path.parent = spawner.transform;
		MeshRenderer marker = Add<MeshRenderer> ();
		marker.transform.parent = path;
		marker.transform.position = spawner.transform.position;
		spawner.prefab = Host.Prefab ("Boat");
		spawner.prefab.AddComponent<KillableEnemy> ();
		spawner.prefab.AddComponent<PathMovement> ();
		// delay 0.1 is 5 frames and spawnDelay 0.2 is 10. After 4 frames the marker is hidden and
		// no boat exists. By frame 7 one boat carries the spawner's health and speed and starts
		// within 4 units of it. By frame 57 all three boats have come.
		Frames (4);
		Assert.False (marker.enabled);
		Assert.Equal (0, Count ("Boat"));
		Frames (3);
		GameObject boat = GameObject.Find ("Boat");
		Assert.Equal (4, boat.GetComponent<KillableEnemy> ().health);
		Assert.Equal (7, boat.GetComponent<PathMovement> ().speed);
		Assert.Same (path, boat.GetComponent<PathMovement> ().path);
		Assert.InRange (boat.transform.position.x, 6, 14);
		Assert.InRange (boat.transform.position.z, 6, 14);
		Frames (50);
		Assert.Equal (3, Count ("Boat"));
		Assert.Equal (0, spawner.enemiesLeft);
	}

	[Fact]
	public void BoatFollowsThePathMarkersUntilSunk () {
		Transform path = new GameObject ().transform;
		// At speed 10 a boat moves 0.2 a frame, so each 2 unit leg takes about 10 frames, well
		// inside 30; exact position comparisons work because PathMovement snaps to the marker on
		// arrival.
		foreach (Vector3 spot in new [] { new Vector3 (0, 0, 2), new Vector3 (2, 0, 2) }) {
			Transform marker = new GameObject ().transform;
			marker.parent = path;
			marker.position = spot;
		}
		PathMovement Boat () {
			PathMovement boat = Add<PathMovement> ("Boat");
			boat.gameObject.AddComponent<KillableEnemy> ();
			boat.speed = 10;
			boat.path = path;
			return boat;
		}
		PathMovement boat = Boat ();
		KillableEnemy sunk = Boat ().GetComponent<KillableEnemy> ();
		List<Vector3> seen = new List<Vector3> ();
		for (int i = 0; i < 30; i++) {
			Host.Frame ();
			seen.Add (boat.transform.position);
			// The second boat takes its one hit in the sixth frame; by the end it must have lost
			// its PathMovement and sunk below y -3.
			if (i == 5) {
				sunk.TakeDamage (1);
			}
		}
		Assert.InRange (seen.IndexOf (new Vector3 (0, 0, 2)), 0, seen.IndexOf (new Vector3 (2, 0, 2)));
		Assert.Equal (new Vector3 (2, 0, 2), seen.Last ());
		Assert.Equal (90, boat.transform.rotation.eulerAngles.y, 2);
		Assert.Null (sunk.GetComponent<PathMovement> ());
		Assert.True (sunk.transform.position.y < -3);
	}

	[Fact]
	public void DestroyOldGameStateLeavesOneFreshGameStateFoundByName () {
		GameState old = NewGameState ();
		old.score = 5;
		Add<DestroyOldGameState> ();
		Host.Frame ();
		GameState fresh = GameObject.Find ("GameState").GetComponent<GameState> ();
		// The old GameState is destroyed and a new one with score 0 and health 3 takes its name;
		// loading Level02 keeps that same one and makes no second.
		Assert.False (old);
		Assert.Equal (0, fresh.score);
		Assert.Equal (3, fresh.health);
		SceneManager.LoadScene ("Level02");
		Host.Frame ();
		Assert.Same (fresh, GameObject.Find ("GameState").GetComponent<GameState> ());
		Assert.Equal (1, Count ("GameState"));
	}

	[Fact]
	public void SurvivalRunsThroughItsFadesToTheGameOverMenu () {
		SceneManager.LoadScene ("TestScene");
		Host.SetAxis ("Fire1", 1);
		HashSet<GameState.States> states = new HashSet<GameState.States> ();
		Canvas gameOver = null;
		// At most 3000 frames, or 60 seconds; the loop ends once the GameOver canvas is enabled.
		for (int i = 0; i < 3000 && !(gameOver && gameOver.enabled); i++) {
			Host.Frame ();
			gameOver = GameObject.Find ("GameOver").GetComponent<Canvas> ();
			states.Add (GameObject.Find ("GameState").GetComponent<GameState> ().state);
		}
		Assert.Subset (states, new HashSet<GameState.States> { GameState.States.FadeIn, GameState.States.GameRunning, GameState.States.GameOver });
		Assert.True (gameOver.enabled);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (CursorLockMode.None, Cursor.lockState);
		Assert.Equal (2, GameObject.Find ("GameState").GetComponent<GameState> ().score);
	}

	[Fact]
	public void CampaignPlaysTheLevelsInOrderToGameWonKeepingTheScore () {
		SceneManager.LoadScene ("Level01");
		Host.SetAxis ("Fire1", 1);
		List<string> scenes = new List<string> ();
		// The loop runs all 4000 frames, or 80 seconds, and records each change of active scene
		// once.
		for (int i = 0; i < 4000; i++) {
			Host.Frame ();
			if (scenes.LastOrDefault () != SceneManager.GetActiveScene ().name) {
				scenes.Add (SceneManager.GetActiveScene ().name);
			}
		}
		Assert.Equal (new [] { "Level01", "Level02", "Level03", "Level04", "Level05", "GameWon" }, scenes);
		// Five levels of two boats each end at 10 points, so the score carries across level loads.
		Assert.Equal ("10 points", GameObject.Find ("FinalScore").GetComponent<Text> ().text);
	}

	[Fact]
	public void ExitMenuPausesResumesAndLeavesForTheMainMenu () {
		SceneManager.LoadScene ("Level02");
		Frames (100);
		Canvas exit = GameObject.Find ("ExitMenu").GetComponent<Canvas> ();
		Press (KeyCode.Escape);
		Assert.True (exit.enabled);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (CursorLockMode.None, Cursor.lockState);
		exit.GetComponent<ExitMenuHandler> ().NoPressed ();
		Assert.False (exit.enabled);
		Assert.Equal (CursorLockMode.Locked, Cursor.lockState);
		Assert.Equal (1, Time.timeScale);
		Press (KeyCode.Escape);
		exit.GetComponent<ExitMenuHandler> ().YesPressed ();
		Frames (200);
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
		Assert.Null (GameObject.Find ("GameState"));
	}
}
