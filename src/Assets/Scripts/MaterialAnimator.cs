/*
 * Gives every listed material an _InGameTime value that cycles from 0 to 1 each second.
 */
using UnityEngine;

public class MaterialAnimator : MonoBehaviour {

	public Material[] materials;
	float _normalisedTime = 0;
	void Update () {
		_normalisedTime = (_normalisedTime + Time.deltaTime) %1;
		for(int i = 0; i < materials.Length; i++) {
			materials[i].SetFloat("_InGameTime", _normalisedTime);
		}
	}
}
