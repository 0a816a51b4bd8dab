using UnityEngine;

public class GoalTrigger : MonoBehaviour {
	
	public GoalController Goal; // the parent goal controller
	
	void OnTriggerEnter2D (Collider2D collision) {
		// Any collider entering completes the goal. The other collider is not checked.
		Goal.Complete();
	}
}
