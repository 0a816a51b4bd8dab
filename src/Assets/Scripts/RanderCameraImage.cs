/*
 * Renders the attached camera once into an offscreen texture enlarged by scaleFactor, e.g.
 * 1680×1050 ×3 is 5040×3150. It writes a PNG named CameraSave.png one folder above
 * Application.dataPath.
 */
using UnityEngine;
using System.IO;

[RequireComponent(typeof(Camera))]
public class RanderCameraImage : MonoBehaviour{

	public int imageWidth = 1680;
	public int imageHeight = 1050;
	public int scaleFactor = 3;

    public void SaveImage() {

        Camera cam = GetComponent<Camera>();

		int width = imageWidth * scaleFactor;
		int height = imageHeight * scaleFactor;
        RenderTexture rt = new RenderTexture(width, height, 24);
        cam.targetTexture = rt;
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
        cam.Render();
        // ReadPixels reads from RenderTexture.active, so it is set first; afterwards both it and
        // targetTexture are cleared so the camera draws to the screen again.
        RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        cam.targetTexture = null;
        RenderTexture.active = null;
        DestroyImmediate(rt);
        byte[] bytes = screenShot.EncodeToPNG();
		string savePath  = Application.dataPath + "/../CameraSave.png";
		Debug.Log(savePath);
        File.WriteAllBytes(savePath, bytes);
    }
}
