using UnityEngine;

/// <summary>
/// Moves towards each child of path in turn, speed units a second, and stops at the last one.
/// </summary>
public class PathMovement : MonoBehaviour {
	public float speed = 5.0f;
	public Transform path;

	private int nextPoint = 0;

	void Update () {
		if (path && nextPoint < path.childCount) {
			Vector3 way = path.GetChild (nextPoint).position - this.transform.position;
			float step = speed * Time.deltaTime;
			if (way.magnitude <= step) {
				this.transform.position = path.GetChild (nextPoint).position;
				nextPoint++;
			} else {
				this.transform.position += way.normalized * step;
			}
			// Only the heading turns, so a RockingBoat on the same object keeps its tilt.
			if (way.magnitude > 0) {
				Vector3 euler = this.transform.rotation.eulerAngles;
				euler.y = Quaternion.LookRotation (way).eulerAngles.y;
				this.transform.rotation = Quaternion.Euler (euler);
			}
		}
	}
}
