/*
 * Tracks an enemy's health as damage arrives. The first hit that leaves it alive attaches one fire
 * effect in front of it. The killing hit adds its points to GameState's score and removes path
 * following so FixedUpdate can sink it.
 */
using UnityEngine;

public class KillableEnemy : MonoBehaviour {
	public int health = 1;
	public int points = 1;
	public int damageDealt = 10;
	public float sinkSpeed = 5.0f;
	public GameObject fire;

	private bool alive = true;
	private bool burning = false;

	void FixedUpdate () {
		if (!alive) {
			// Moves forward and down together. At sinkSpeed 5 and a 0.02 s step it moves 0.1
			// forward and 0.15 down until it passes y = -5.
			this.transform.position += (this.transform.forward + new Vector3 (0.0f, -1.5f, 0.0f)) * sinkSpeed * Time.fixedDeltaTime;
			if (this.transform.position.y < -5) {
				Destroy (this.gameObject);
			}
		}
	}

	public void TakeDamage(int damage) {
		// Damage after death is ignored, so the points are added only once.
		if (alive) {

			// Until it's ready to sink, it's on fire!
			health -= damage;
			if (health > 0 && !burning) {
				burning = true;
				if (fire) {
					GameObject bigFire = Object.Instantiate (fire);
					bigFire.transform.position = this.transform.position + this.transform.forward * 2;
					bigFire.transform.parent = this.transform;
				}
			}

			// When out of health, start sinking
			if (health <= 0) {
				alive = false;
				
				// get the score from this kill
				GameObject gameObj = GameObject.Find ("GameState");
				if (gameObj) {
					GameState gameState = gameObj.GetComponent<GameState> ();
					gameState.score = gameState.score + points;
				}

				// stop the path-following behaviour
				PathMovement script = GetComponent<PathMovement>();
				if (script) {
					Destroy (script);
				}
			}
		}
	}
}
