/*
 * Captures the screen to one fixed PNG name under Application.persistentDataPath.
 */
using UnityEngine;

public class ScreenshotController : MonoBehaviour {

	public void TakeScreenshot() {
		string path = Application.persistentDataPath + "/Trick_Shot_Screenshot.png";
		Application.CaptureScreenshot(path);
	}
}
