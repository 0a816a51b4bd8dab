/*
 * Gives the shared ball material one of the textures at random; the int Range excludes its max, so
 * every index can come up.
 */
using UnityEngine;

public class BallTextureSwapper : MonoBehaviour {

	public Material ballMaterial;
	public Texture[] textures;

	public void Randomise () {
		ballMaterial.mainTexture = textures[Random.Range(0, textures.Length)];
	}
}
