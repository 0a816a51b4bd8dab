/*
 * Counts every 2D collision of the ball as a bounce on its level's controller, which must be set
 * beforehand.
 */
using UnityEngine;

public class BallBounceTrigger : MonoBehaviour {

	public LevelController levelController;

	void OnCollisionEnter2D (Collision2D collision) {
		levelController.IncrementBounceCount();
	}
}
