/*
 * Holds the count of enemies a spawner still has to release.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public int enemiesLeft = 5;
}
