/*
 * Any collision with this object marks the goal's shot imperfect and flashes the lid material.
 */
using UnityEngine;

public class ImperfectTrigger : MonoBehaviour {

	public GoalController Goal; // the parent goal controller
	public GoalLidMaterialController _goalLidMaterialController;

	void OnCollisionEnter2D (Collision2D collision) {
		
		Goal.SetImperfect();
		_goalLidMaterialController.Trigger();
	}

}
