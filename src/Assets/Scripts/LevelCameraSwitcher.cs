/*
 * Drags the camera vertically between stacked levels and settles it on the current one. A press
 * that hits no scene or UI object starts a drag, and holding moves the camera with the pointer.
 * Release asks LevelsController for the next or previous level. Any other frame runs a damped
 * spring toward currentLevel's height.
 */
using UnityEngine;

public class LevelCameraSwitcher : MonoBehaviour {
	public LevelsController levelsController;
	public AnimationCurve AnimCurve;
	public float AnimSpeed = 1.5f;
	public float offset;
	public TouchRay touchRay;
	
	private float _drag = 0.5f;

	bool _isMoving = false;
	public bool isMoving { get { return _isMoving; }}
	Vector3 MoveStartPos;

	float _velocity;

	bool _inDrag;
	float _dragStartMouse;
	float _previousMouseY = 0;

	float _dragDelta = 0;

	Vector3 _dragStartCamera;

	float _cameraOffset;

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			if (!touchRay.gotSceneRayHit && !touchRay.gotUiRayHit) {
				_inDrag = true;
				_dragStartMouse = Input.mousePosition.y;
				_dragStartCamera = transform.position;
				_previousMouseY = Input.mousePosition.y; 
				levelsController.currentLevel.Reset();
			}
			levelsController.SetLockedLevelIndicatorPos();
		} else if (_inDrag && Input.GetMouseButtonUp(0)) {
			_inDrag = false;
			float delta = _dragDelta / Screen.dpi;
			// Offsets are in inches. Past 1.5 the level switches on distance alone; past 0.1 it
			// switches only with a flick, e.g. 10 px of smoothed last-frame motion at 160 dpi
			// gives delta 0.0625.
			if (_cameraOffset > 1.5f || _cameraOffset > 0.1f && delta > 0.05f  ) {
				if ((levelsController.currentLevel.index < levelsController.firstLevelIndex) || levelsController.currentLevel.state > GameState.LevelStates.None) {
					levelsController.Next(true);
					_velocity = delta;
				}

				_velocity = _dragDelta / Screen.dpi;
			} else if (_cameraOffset < -1.5f || _cameraOffset < -0.1f && delta < -0.05f) {

				levelsController.Previous(true);
				_velocity = delta;
			}
			_cameraOffset = 0f;

		} else if(_inDrag && Input.GetMouseButton(0)) {

			_cameraOffset = (((Input.mousePosition.y - _dragStartMouse) / Screen.dpi));

			transform.position = _dragStartCamera - Vector3.up * _cameraOffset * 1.5f; 
			_dragDelta = Mathf.Lerp(_dragDelta, Input.mousePosition.y - _previousMouseY, 0.5f);


			_previousMouseY = Input.mousePosition.y;
		} else {
			// Spring step: from rest with the camera 4 units above the level, delta is 0.8,
			// velocity becomes -0.8 and then halves to -0.4.
			float delta = (transform.position.y - levelsController.currentLevel.transform.position.y) * 0.2f;
			_velocity -= delta;
			_velocity *= _drag;
			transform.position += Vector3.up * _velocity; 
		}
	}
}
