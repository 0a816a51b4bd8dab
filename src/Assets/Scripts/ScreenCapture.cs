/*
 * Steps through a list of resolutions and saves one screenshot for each, spending two frames on
 * each resolution. The first frame sets the resolution and camera aspect, and the next captures
 * after the change applies. Files are named by resolution, current level and round. After the last
 * resolution, the time scale and a 1920×1080 screen are restored, and _captureRound rises so the
 * next pass gets new names.
 */
using UnityEngine;

public class ScreenCapture : MonoBehaviour {


	bool _queueInProgress = false;
	int _queuePosition = 0;
	int _captureRound;

	ScreenResolution[] _resolutions = new ScreenResolution[] {
		new ScreenResolution("3.5_inch", 960,640),
		new ScreenResolution("4_inch", 1136,640),
		new ScreenResolution("4.7_inch", 1334,750),
		new ScreenResolution("5.5_inch", 2208,1242),
		new ScreenResolution("ipad", 2048,1536)
	};

	bool _setResolutionPhase = true;
	void Update () {
		if (_queueInProgress) {
			ProcessQueue();
		}
	}

	void StartQueue() {
		_queueInProgress = true;
		_setResolutionPhase = true;
		_queuePosition = 0;
	}

	void ProcessQueue() {
		if (_setResolutionPhase) {
			Screen.SetResolution(_resolutions[_queuePosition].x, _resolutions[_queuePosition].y, true);
			Camera.main.aspect = (float)_resolutions[_queuePosition].x / (float)_resolutions[_queuePosition].y;
			_setResolutionPhase = false;
		} else {
			Application.CaptureScreenshot("/Users/galvitra/unity_tests/trick_shot/Screenshots/" + _resolutions[_queuePosition].name + "/" + GameState.currentLevel + "_" + _resolutions[_queuePosition].name + "_"+ _captureRound +".png");
			_setResolutionPhase = true;
			_queuePosition++;

			if (_queuePosition == _resolutions.Length) {
				_queueInProgress = false;
				_captureRound++;
				Time.timeScale = 1;
				Screen.SetResolution(1920, 1080, true);
			}
		}
	}
}

/// <summary>
/// Label and pixel size, used for SetResolution and for folder and file names.
/// </summary>
public struct ScreenResolution {
	public string name;
	public int x;
	public int y;
	public ScreenResolution(string nameString, int xIn, int yIn) {
		name = nameString;
		x = xIn;
		y = yIn;
	}
}
