/*
 * Registers a scene builder for each scene name the scripts load, then drives one whole game
 * without a player. It loads MainMenu, presses the menu's buttons to start the campaign or
 * survival, holds Fire1, and steps frames until that mode has ended or the frame cap is reached.
 * Finally it prints the score. Host.Frame only runs a builder when it handles a pending LoadScene,
 * so each scene's objects appear one frame after the load is asked for. Level lays out the gun, a
 * boat prefab and a spawner with two path markers; survival swaps the plain shots for spears that
 * hit only the hull and deck.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: builds each scene that the scripts load, then plays the campaign, or
/// survival when given "survival", holding Fire1.
/// </summary>
public static class Program {
	public static void Main (string[] args) {
		bool survival = args.Length > 0 && args [0] == "survival";
		BuildScenes ();
		SceneManager.LoadScene ("MainMenu");
		// One frame is needed before the lookup, because LoadScene only records the name and the
		// MainMenu builder runs at the start of the next Host.Frame; before that, Find would give
		// null.
		Host.Frame ();
		MainMenuScript menu = GameObject.Find ("Menu").GetComponent<MainMenuScript> ();
		if (survival) {
			// The tests expect this pair of presses to leave TestScene active after the next
			// frame, and the campaign pair below to leave Level01.
			menu.PlayPressed ();
			menu.SurvivalOkPressed ();
		} else {
			menu.PlayCampaignPressed ();
			menu.CampaignOkPressed ();
		}
		Host.SetAxis ("Fire1", 1);
		// The cap of 20000 frames is 400 seconds of game time at 0.02 seconds a frame with
		// timeScale 1, and Finished is checked before each frame.
		for (int frame = 0; frame < 20000 && !Finished (survival); frame++) {
			Host.Frame ();
		}
		if (survival) {
			Console.WriteLine ("Game over. " + GameObject.Find ("Score").GetComponent<Text> ().text);
		} else {
			Console.WriteLine ("Game won: " + GameObject.Find ("FinalScore").GetComponent<Text> ().text);
		}
	}

	static bool Finished (bool survival) {
		if (survival) {
			GameObject gameOver = GameObject.Find ("GameOver");
			// Find gives null until the TestScene builder has run, so the object is tested before
			// GetComponent is called on it.
			return gameOver && gameOver.GetComponent<Canvas> ().enabled;
		}
		return SceneManager.GetActiveScene ().name == "GameWon";
	}

	/// <summary>
	/// Registers every scene that the scripts load with the engine.
	/// </summary>
	public static void BuildScenes () {
		Host.scenes ["MainMenu"] = MainMenu;
		for (int i = 1; i <= 5; i++) {
			// A campaign starts fresh in its first level.
			bool first = i == 1;
			// first is declared inside the loop so each lambda keeps its own value; a lambda
			// capturing i would see 6, its value after the loop, in every level.
			Host.scenes ["Level0" + i] = () => Level (first, false);
		}
		Host.scenes ["TestScene"] = () => Level (true, true);
		Host.scenes ["GameWon"] = () => {
			ShowFinalScore final = Add<ShowFinalScore> ("FinalScore");
			final.scoreText = final.gameObject.AddComponent<Text> ();
			GameOverMenu menu = Add<GameOverMenu> ("GameOverMenu");
			menu.okText = menu.gameObject.AddComponent<Button> ();
		};
	}

	static GameObject Make (string name, Transform parent, Vector3 position) {
		GameObject obj = new GameObject ();
		obj.name = name;
		obj.transform.parent = parent;
		obj.transform.position = position;
		return obj;
	}

	static T Add<T> (string name, Transform parent = null) where T : Component, new () {
		return Make (name, parent, new Vector3 ()).AddComponent<T> ();
	}

	static void MainMenu () {
		MainMenuScript menu = Add<MainMenuScript> ("Menu");
		menu.exitMenu = Add<Canvas> ("ExitMenu");
		menu.aboutMenu = Add<Canvas> ("AboutMenu");
		menu.copyrightMenu = Add<Canvas> ("CopyrightMenu");
		menu.campaignMenu = Add<Canvas> ("CampaignMenu");
		menu.survivalMenu = Add<Canvas> ("SurvivalMenu");
		menu.playCampaignText = Add<Button> ("PlayCampaign");
		menu.playText = Add<Button> ("Play");
		menu.aboutText = Add<Button> ("About");
		menu.exitText = Add<Button> ("Exit");
		menu.copyrightText = Add<Button> ("Copyright");
	}

	/// <summary>
	/// A level: boats come from the left and stop at the last path marker, where the gun's shots
	/// come down. Survival arms the gun with spears instead.
	/// </summary>
	static void Level (bool fresh, bool spears) {
		if (fresh) {
			Add<DestroyOldGameState> ("Start");
		} else {
			Add<InstantiateGameState> ("Start");
		}
		Add<Image> ("Fade");
		GameStatusDisplay hud = Add<GameStatusDisplay> ("HUD");
		hud.scoreText = Add<Text> ("Score");
		hud.healthText = Add<Text> ("Health");
		ExitMenuHandler exit = Add<ExitMenuHandler> ("ExitMenu");
		exit.exitMenu = exit.gameObject.AddComponent<Canvas> ();

		GunControls gun = Make ("Camera", null, new Vector3 (0, 2, 0)).AddComponent<GunControls> ();
		gun.gameObject.AddComponent<MouseLook> ();
		gun.gameObject.AddComponent<GunStuff> ().reticule = new Texture ();
		gun.fireDelay = 0.5f;
		// Prefabs stay out of the scene, so the components added to them here are what each copy
		// made by Instantiate carries.
		gun.projectile = Host.Prefab ("Shot");
		gun.projectile.AddComponent<Rigidbody> ();
		GameObject splash = Host.Prefab ("Splash"), explosion = Host.Prefab ("Explosion");

		GameObject boat = Host.Prefab ("Boat");
		boat.AddComponent<KillableEnemy> ().fire = Host.Prefab ("Fire");
		boat.AddComponent<PathMovement> ();
		RockingBoat rocking = boat.AddComponent<RockingBoat> ();
		rocking.strength = new Vector3 (6, 0, 4);
		rocking.speed = new Vector3 (1, 0, 1);

		if (spears) {
			GameOverMenu gameOver = Add<GameOverMenu> ("GameOver");
			gameOver.gameObject.AddComponent<Canvas> ();
			gameOver.okText = gameOver.gameObject.AddComponent<Button> ();
			SpearProjectile spear = gun.projectile.AddComponent<SpearProjectile> ();
			spear.splash = splash;
			spear.explosion = explosion;
			// Only the Tip child, one unit along the shot's local z, gets a collider, so in
			// survival contacts are tested at the tip.
			Make ("Tip", gun.projectile.transform, new Vector3 (0, 0, 1)).AddComponent<Collider> ();
			foreach (string part in new [] { "Hull", "Deck" }) {
				GameObject piece = Make (part, boat.transform, new Vector3 (0, part == "Deck" ? 1 : 0, 0));
				piece.tag = "Enemy";
				piece.AddComponent<Collider> ().radius = 1.5f;
			}
		} else {
			ProjectileCollision shot = gun.projectile.AddComponent<ProjectileCollision> ();
			shot.splash = splash;
			shot.explosion = explosion;
			gun.projectile.AddComponent<Collider> ();
			boat.tag = "Enemy";
			boat.AddComponent<Collider> ().radius = 2;
		}

		// Boats start around x -20, z 12, pass the marker at x -10 and stop at x 0, z 12, twelve
		// units along z from the camera at (0, 2, 0).
		TestSpawn spawner = Make ("Spawner", null, new Vector3 (-20, 0, 12)).AddComponent<TestSpawn> ();
		spawner.gameObject.tag = "Spawn";
		spawner.prefab = boat;
		spawner.enemiesLeft = 2;
		spawner.spawnDelay = 2;
		spawner.enemyHitPoints = 2;
		Transform path = Make ("Path", spawner.transform, new Vector3 ()).transform;
		Make ("Marker", path, new Vector3 (-10, 0, 12)).AddComponent<MeshRenderer> ();
		Make ("Marker", path, new Vector3 (0, 0, 12)).AddComponent<MeshRenderer> ();
	}
}
