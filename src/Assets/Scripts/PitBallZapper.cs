/*
 * Moves anything entering the trigger 1000 units right and sleeps its Rigidbody2D.
 */
using UnityEngine;

public class PitBallZapper : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		other.transform.position = Vector3.right * 1000;
		Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
		if (rb != null) {
			rb.Sleep();
		}
	}
}
