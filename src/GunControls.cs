using UnityEngine;

public class GunControls : MonoBehaviour 
{
	/// <summary>
	/// Fires a projectile from the gun.
	/// </summary>
	public GameObject projectile;
	/// <summary>
	/// Seconds between shots.
	/// </summary>
	public float fireDelay = 2.0f;
	public float power = 1000.0f; 

	/// <summary>
	/// Negative so the first shot is allowed at once.
	/// </summary>
	private float nextFire = -1.0f;
	private GameState gameState;

	void Start() {
		AssignGameState ();
	}

	/// <summary>
	/// Retries the lookup each step, since GameState may appear after this Start.
	/// </summary>
	bool AssignGameState() {
		if (gameState == null) {
			if (GameObject.Find ("GameState")) {
				gameState = GameObject.Find ("GameState").GetComponent<GameState> ();
			}
		}
		return gameState != null;
	}

	void FireProjectile() 
	{
		// Spawns at the gun's position and rotation so the shot leaves along the view.
		GameObject shot = Object.Instantiate (projectile);
		// make the shot have the same orientation as the gun, which is the camera.
		shot.transform.rotation = this.transform.rotation; 

		// make the shot the same position, which is a floating about movingslightly forward,
		// but directly in front of the camera.
		shot.transform.position = this.transform.position;
		
		// throw the projectile forward to begin with
		Rigidbody rb = shot.GetComponent<Rigidbody>();
		if (rb) {
			// Only rigidbody projectiles are launched; a projectile without one is just placed.
			rb.AddForce (shot.transform.forward * power);
		}
	}

	void FixedUpdate () 
	{
		if (AssignGameState() && gameState.state == GameState.States.GameRunning) {
			// Stops decrementing at zero-or-below, where firing is allowed again.
			if (nextFire > 0.0f)  {
				nextFire -= Time.deltaTime;
			}

			if (projectile) {
				if (Input.GetAxis ("Fire1") > 0.0f && nextFire <= 0.0f)
				{
					// When it's time to fire again and the player is pressing fire, then fire.
					FireProjectile();
					nextFire = fireDelay;
				}
			}
		}
	}
}
