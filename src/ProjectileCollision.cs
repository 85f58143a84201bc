using UnityEngine;

/// <summary>
/// Destroyed when it drops below y = 0, showing a splash.
/// </summary>
public class ProjectileCollision : MonoBehaviour {
	public GameObject splash;
	public GameObject explosion;
	public int damage = 1;

	[HideInInspector]
	private bool alive = true;

	void FixedUpdate () {
		if (alive) {
			if (this.transform.position.y < 0) {
				if (splash) {
					GameObject big_splash = Object.Instantiate (splash);
					big_splash.transform.position = this.transform.position;
				}

				// destroy the projectile
				alive = false;
				// Destroy waits to the end of the frame, so alive blocks a collision in the
				// meantime.
				Destroy (this.gameObject);
			}
		}
	}

	void OnCollisionEnter(Collision collision) 
	{
		// If the projectile has already hit something, don't do anything.
		if (alive && collision.gameObject) {

			if (collision.gameObject.tag == "Enemy") {
				if (explosion) {
					GameObject big_explosion = Object.Instantiate (explosion);
					big_explosion.transform.position = this.transform.position;
				}

				// apply damage
				KillableEnemy enemy = collision.gameObject.GetComponent<KillableEnemy>();
				if (enemy) {
					enemy.TakeDamage(damage);
				}

				// destroy the projectile
				alive = false;
				// One hit per projectile; the flag ignores further contacts before destruction.
				Destroy (this.gameObject);			
			} else if (collision.gameObject.tag == "Ground") {
				// destroy the projectile - the idea is for the the projectile
				// to glance off water, but not the ground.
				alive = false;
				// Other tags leave it alive, so it can bounce off water.
				Destroy (this.gameObject);			
			}
		}
	}
}
