/*
 * Flashes the lid material to hitColor when Trigger is called, then fades back toward white by
 * fadeSpeed each frame, so the fade length depends on frame rate.
 */
using UnityEngine;

public class GoalLidMaterialController : MonoBehaviour {

	public Material material;
	public float fadeSpeed = 0.07f;
	
	public Color hitColor = Color.red;
	
	private float _timer = 0;
	
	public void Trigger () {
		_timer = 1;
	}
	
	void Update () {
		material.SetColor("_Multiplier",Color.Lerp(Color.white,hitColor,_timer));
		// The timer keeps falling below 0, but Color.Lerp clamps its factor, so the colour stays
		// white.
		_timer -= fadeSpeed;
	}
}
