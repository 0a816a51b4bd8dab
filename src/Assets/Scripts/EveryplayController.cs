/*
 * Starts or stops Everyplay recording, checking IsRecording first so that repeated calls do
 * nothing.
 */
using UnityEngine;

public class EveryplayController : MonoBehaviour {

	public void StartRecording () {
		if (!Everyplay.IsRecording()) {
			Everyplay.StartRecording();
		}
	}

	public void StopRecording () {
		if (Everyplay.IsRecording()) {
			Everyplay.StopRecording();
		}
	}
}
