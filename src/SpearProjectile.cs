using UnityEngine;

/// <summary>
/// Spear that points along its velocity and damages boats only through its tip.
/// </summary>
public class SpearProjectile : MonoBehaviour {
	public GameObject splash;
	public GameObject explosion;
	public int damage = 1;

	private bool alive = true;

	void FixedUpdate () {
		if (alive) {
			// Needs a Rigidbody; a zero velocity gives no direction.
			transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody>().velocity.normalized);
			if (this.transform.position.y < 0) {
				if (splash) {
					GameObject big_splash = Object.Instantiate (splash);
					big_splash.transform.position = this.transform.position;
				}

				// destroy the projectile
				alive = false;
				Destroy (this.gameObject);
			}
		}
	}

	void OnCollisionEnter(Collision collision) 
	{
		// If the projectile has already hit something, don't do anything.
		if (alive) {
			if (collision.gameObject.tag == "Enemy") {
				// Make sure that only the spear tip causes damage to enemies, and that it can't 
				// only hit the boat hull or the deck.
				bool validCollision = false;
				// Only a collider named "Tip" meeting a "Hull" or "Deck" counts; other contacts
				// leave the spear flying.
				foreach (ContactPoint contact in collision.contacts) {
					if (contact.thisCollider.name == "Tip") {
						if (contact.otherCollider.name == "Hull" || contact.otherCollider.name == "Deck") {
							validCollision = true;
							break;
						}
					}
				}

				// If it was a value collision, make the spear stick it the enemy and deal damage
				if (validCollision) {
					// apply damage
					collision.gameObject.SendMessageUpwards ("TakeDamage", damage);

					// If the projectile has hit an enemy, don't let it do anything else
					alive = false;

					// Until the rigid body is destroyed, don't let it move any more.
					GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition 
						| RigidbodyConstraints.FreezeRotationX 
						| RigidbodyConstraints.FreezeRotationY 
						| RigidbodyConstraints.FreezeRotationZ;

					// attach the spear's parent to the enemy's gameobject - this way when the enemy moves,
					// the spear moves with it.
					this.transform.parent = collision.gameObject.transform.root;

					// make a splash of some water smashed by the enemy.
					if (explosion) {
						GameObject big_explosion = Object.Instantiate (explosion);
						big_explosion.transform.position = this.transform.position;
					}
				}
			} else if (collision.gameObject.tag == "Ground") {
				// Since the projectile has hit the ground, it can't be used again.
				alive = false;

				// Until the rigid body is destroyed, don't let it move any more.
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition 
					| RigidbodyConstraints.FreezeRotationX 
					| RigidbodyConstraints.FreezeRotationY 
					| RigidbodyConstraints.FreezeRotationZ;

				// make a splash of some water smashed by the enemy.
				if (explosion) {
					GameObject big_explosion = Object.Instantiate (explosion);
					big_explosion.transform.position = this.transform.position;
				}
				// Let the projectile last longer. Possibly it hit a ship in the background
				// doesn't look very good, but I think it's an acceptable down-side for now.
			}
		}
	}
}
