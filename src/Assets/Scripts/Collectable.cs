/*
 * A pickup that hides itself, turning off its renderer and collider, and plays the collect sound
 * when anything enters it. Reset shows it again and clears triggered.
 */
using UnityEngine;

public class Collectable : MonoBehaviour {

	public bool triggered = false;
	public AudioPlayer audioPlayer;

	public void Reset () {
		triggered = false;
		SetVisible(true);
	}

	void OnTriggerEnter2D (Collider2D other) {
		triggered = true;
		SetVisible(false);
		audioPlayer.collect.Play();
	}

	void SetVisible (bool visible) {
		GetComponent<MeshRenderer>().enabled = visible;
		GetComponent<Collider2D>().enabled = visible;
	}
}
