/*
 * Saves a screenshot at four times screen resolution each time space is pressed.
 */
using UnityEngine;

public class ScreenshotScript : MonoBehaviour {
	void Update() {
		if (Input.GetKeyDown("space")) {
			print("screenhot");
			Application.CaptureScreenshot("aScreenshot.png", 4);
		}
	}
}
