using UnityEngine;
using UnityEngine.Events;

public class ButtonPress : MonoBehaviour {

	// a tap that starts and ends on hitArea, in the UI or in the scene, invokes onPress

	public TouchRay touchRay;
	public Collider hitArea;
	public UnityEvent onPress = new UnityEvent();

	bool _pressStarted = false; // the press began on the button
	bool _onButton = false; // it is still on the button

	void Update () {
		if (Input.GetMouseButton(0)) {
			_onButton = (touchRay.gotUiRayHit && touchRay.uiHit.collider == hitArea) || (touchRay.gotSceneRayHit && touchRay.sceneHit.collider == hitArea);
			if (Input.GetMouseButtonDown(0)) {
				_pressStarted = _onButton;
			}
		}
		if (Input.GetMouseButtonUp(0) && _pressStarted && _onButton) {
			_pressStarted = false;
			onPress.Invoke();
		}
	}
}
