/*
 * Draws two black editor guide lines running 1000 units down from x = 5 and x = -5.
 */
using UnityEngine;

public class Guides : MonoBehaviour {
	
	void OnDrawGizmos () {
		Gizmos.color = Color.black;
		
		Vector3 xOffset = Vector3.right * 5;
		
		Gizmos.DrawLine(xOffset, xOffset + Vector3.down * 1000);
		Gizmos.DrawLine(-xOffset, -xOffset + Vector3.down * 1000);
	}
}
