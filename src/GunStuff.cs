/*
 * Draws a 16-pixel reticule centred on screen, hidden while paused.
 */
using UnityEngine;

public class GunStuff : MonoBehaviour 
{
	public Texture reticule;

	void OnGUI() {
		// Non interactive reticule
		if (reticule != null && Time.timeScale > 0) {
			GUI.DrawTexture (new Rect (Screen.width / 2f - 8, Screen.height / 2f - 8, 16, 16), reticule);
		}
	}
}
