using UnityEngine;

public class RockingBoat : MonoBehaviour {

	public Vector3 strength = new Vector3(0, 0, 0);
	public Vector3 speed = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Modifies the boat's x- and z-axis -+ rotation angles to simulate the rocking motion of a boat.
	/// </summary>
	/// <remarks>
	/// From 
	/// http://answers.unity3d.com/questions/34073/re-rotating-objects-slowly-over-time.html
	/// 
	/// This method checks to see if the angle is over 180. if it is, it adjust it so it is negative. This is works
	/// with the fact that rotations are evaluated 360 degrees of the circle instead of +- 180 degrees from the center.
	/// Then it calculates the next angle in the rotation the object will take. If the direction is currently positive
	/// and the next angle is greater than half of the strenth, it changes direction to negative. If the direction is 
	/// currently negative, and the angle is less than minus half the strengh, it changes direction to positive.
	/// </remarks>
	private Vector3 direction = new Vector3(1, 1, 1);
	
	// Use this for initialization
	void Start () {
		// This is to make things a little more interesting on startup -
		// change the initial orientation to be somewhere within the given strengths.
		Vector3 euler = transform.rotation.eulerAngles;
		// The start tilt is 0..strength, which can sit above the +strength/2 bound until the first
		// swing turns back.
		euler.x = Random.value * strength.x;
		euler.z = Random.value * strength.z;
		Quaternion orientation = transform.rotation;
		orientation.eulerAngles = euler;
		transform.rotation = orientation;
	}
	
	/// <summary>
	/// Euler angles come back in 0..360, so values above 180 are shifted negative first; with
	/// strength 10 the angle swings between about -5 and +5.
	/// </summary>
	void RockTheBoat(ref float direction, ref float angle, float speed, float strength, float deltaTime) {
		if (angle > 180) {
			angle = angle - 360;
		}
		// The step scales with strength, so larger strengths rock faster as well as wider.
		angle = angle + direction * strength * deltaTime * speed;
		// Direction flips only after passing half the strength, so the angle may overshoot
		// slightly.
		if(direction > 0 && angle > strength / 2) direction = -1;
		else if(direction < 0 && angle < -strength / 2) direction = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// Only x and z rock; y keeps its heading.
		Vector3 euler = transform.rotation.eulerAngles;
		RockTheBoat (ref direction.x, ref euler.x, speed.x, strength.x, Time.deltaTime);
		RockTheBoat (ref direction.z, ref euler.z, speed.z, strength.z, Time.deltaTime);
		Quaternion orientation = transform.rotation;
		orientation.eulerAngles = euler;
		transform.rotation = orientation;
	}
}
