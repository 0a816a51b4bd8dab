/*
 * Holds the shared sound sources that other scripts play, such as collect by Collectable; each one
 * sits on its own child object.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	public AudioSource doorsClose;
	public AudioSource complete;
	public AudioSource perfect;
	public AudioSource threeStar;
	public AudioSource portal;
	public AudioSource collect;
	public AudioSource[] lidBounces;
}
