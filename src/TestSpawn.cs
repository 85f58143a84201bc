/*
 * Spawns enemies from a prefab to follow this object's Path child, first after delay seconds and
 * then every spawnDelay seconds. It stops when the inherited enemiesLeft reaches zero, which
 * GameState checks on Spawn-tagged objects.
 */
using UnityEngine;

public class TestSpawn : Enemy {
	public float delay;
	public GameObject prefab;
	public float spawnDelay = 5.0f;
	public float enemySpeed = 5.0f;
	public int enemyHitPoints = 1;

	private float nextSpawn;
	private Transform path;

	void Start () {
		nextSpawn = delay;
		path = this.transform.Find("Path");
		// Hides the path markers; every child of Path needs a MeshRenderer.
		foreach (Transform spawnPoint in path) {
			spawnPoint.GetComponent<MeshRenderer> ().enabled = false;
		}
	}

	void SpawnEnemy() {
		// Put randomness in the spawn position so each trip is different.
		if (prefab) {
			GameObject spawned = Object.Instantiate (prefab);
			KillableEnemy spawnedEnemy = spawned.GetComponent<KillableEnemy>();
			spawnedEnemy.health = enemyHitPoints;
			spawned.GetComponent<PathMovement> ().speed = enemySpeed;
			// Offsets up to 4 units either way on x and z; Random.value 0.25 gives -2.
			spawned.transform.position = this.gameObject.transform.position
				+ new Vector3 (Random.value * 8 - 4, 0, Random.value * 8 - 4);
			PathMovement script = spawned.GetComponent<PathMovement>();
			script.path = path;
		}
	}

	void Update () {
		if (enemiesLeft > 0) {
			nextSpawn -= Time.deltaTime;
			if (nextSpawn < 0) {
				SpawnEnemy ();
				nextSpawn = spawnDelay;
				enemiesLeft--;
			}
		}
	}
}
