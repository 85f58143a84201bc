using UnityEngine;

/// <summary>
/// Turns the camera with the mouse, limiting pitch to ±maxX and yaw to ±maxY degrees.
/// </summary>
public class MouseLook : MonoBehaviour 
{
	public float maxX = 60.0f;
	public float maxY = 25.0f;
	/// <summary>
	/// This allows the camera to move according to mouse movements. It changes what direction the camera faces, but does not move the camera.
	/// </summary>
	CursorLockMode oldCursorLockMode;

	// Use this for initialization
	void Start () 
	{
		// first hide the mouse cursor
		oldCursorLockMode = Cursor.lockState;
		Cursor.lockState = CursorLockMode.Locked;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Time.timeScale > 0) {
			Vector3 euler = transform.rotation.eulerAngles;
			euler.x -= Input.GetAxisRaw("Mouse Y");
			// Euler angles wrap to 0..360, so -10 shows as 350; values between 180 and 360-max
			// clamp to the negative limit.
			if(euler.x > 180 && euler.x < 360-maxX) {
				euler.x = 360-maxX;
			} else if(euler.x < 180 && euler.x > maxX) {
				euler.x = maxX;
			}
			// Clamping yaw to ±maxY means the view stays around world forward.
			euler.y += Input.GetAxisRaw("Mouse X");
			if(euler.y > 180 && euler.y < 360-maxY) {
				euler.y = 360-maxY;
			} else if(euler.y < 180 && euler.y > maxY) {
				euler.y = maxY;
			}

			transform.rotation = Quaternion.Euler(euler);
		}
	}
	void OnDestroy() 
	{
		// Restores the lock mode seen at Start.
		Cursor.lockState = oldCursorLockMode;
	}
}
