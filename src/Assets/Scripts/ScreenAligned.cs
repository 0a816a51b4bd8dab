/*
 * Pins the object to the bottom right or bottom left of an orthographic UI camera, inset by
 * Margin, when UpdatePosition is called.
 */
using UnityEngine;

public class ScreenAligned : MonoBehaviour {

	public enum Sides {right, left};
	public Camera UICam;
	public float Margin;
	public Sides side;

	public void UpdatePosition() {
		// Half-width in world units is orthographicSize times aspect, e.g. size 5 at 1920×1080
		// gives about 8.89.
		float screenOrthoWidth = UICam.orthographicSize / Screen.height * Screen.width;
		
		float orthoHeightScreenWidth = screenOrthoWidth / ((float)UICam.pixelWidth / (float)UICam.pixelHeight);

		Vector3 currentPosition = transform.localPosition;
		if (side == Sides.right) {
			currentPosition.x = screenOrthoWidth - Margin;
		} else {
			currentPosition.x = -screenOrthoWidth + Margin;
		}
		currentPosition.y = -orthoHeightScreenWidth + Margin;
		transform.localPosition = currentPosition;
		
	}
}
