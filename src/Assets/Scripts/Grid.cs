/*
 * Draws an editor grid of width-by-height cells around the scene camera, covering 800 units above
 * and below it and 1200 to each side.
 */
using UnityEngine;

public class Grid : MonoBehaviour {
	
	public float width = 32.0f;
	public float height = 32.0f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnDrawGizmos () {
		
		Vector3 cameraPos = Camera.current.transform.position;
		
		float hLines = cameraPos.y - 8 * 100;
		while (hLines < cameraPos.y + 8 * 100) {
			// Floor snaps each line to a multiple of the cell size, so lines stay fixed in the
			// world as the camera moves.
			Gizmos.DrawLine(new Vector3 (-1000000, Mathf.Floor(hLines / height) * height, 0), new Vector3 (1000000, Mathf.Floor(hLines / height) * height, 0));
			hLines += height;
		}
		
		float vLines = cameraPos.x - 12 * 100;
		while (vLines < cameraPos.x + 12 * 100) {
			Gizmos.DrawLine(new Vector3 (Mathf.Floor(vLines / width) * width, -1000000, 0), new Vector3 (Mathf.Floor(vLines / width) * width, 1000000, 0));
			vLines += width;
		}
		
		Event e = Event.current;
		// Mouse y is flipped because GUI events count from the top while screen rays count from
		// the bottom.
		Ray ray = Camera.current.ScreenPointToRay(new Vector3(e.mousePosition.x, -e.mousePosition.y + Camera.current.pixelHeight));
		
		Debug.DrawRay(ray.origin, ray.direction);
	}
}
