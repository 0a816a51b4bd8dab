/*
 * Moves one of three indicator objects onto a level's goal offset and turns it on; Hide turns all
 * three off again.
 */
using UnityEngine;

public class CompletionIndicators : MonoBehaviour {

	public GameObject complete;
	public GameObject perfect;
	public GameObject threeStar;

	public void Hide () {
		complete.SetActive(false);
		perfect.SetActive(false);
		threeStar.SetActive(false);
	}

	public void ShowComplete (LevelController level) {
		Show(complete, level.goal.completeOffset);
	}

	public void ShowPerfect (LevelController level) {
		Show(perfect, level.goal.perfectOffset);
	}

	public void ShowThreeStar (LevelController level) {
		// Three-star uses the same perfectOffset as ShowPerfect.
		Show(threeStar, level.goal.perfectOffset);
	}

	void Show (GameObject indicator, Transform offset) {
		indicator.transform.position = offset.position;
		indicator.SetActive(true);
	}
}
