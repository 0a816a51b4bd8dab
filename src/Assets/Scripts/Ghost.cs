/*
 * Marks the last shot. Set places a ball marker at the start, a line to the end and an end marker,
 * then restarts a fade. Update advances the fade over about one second and tints both materials
 * from startColor to endColor along fadeCurve.
 */
using UnityEngine;

public class Ghost : MonoBehaviour
{
	public Transform ballGhost;
	public LineRenderer lineRenderer;
	public Transform lineEnd;

	public Material ghostMaterial;
	public Material ghostTrailMaterial;

	public Color startColor;
	public Color endColor;

	public AnimationCurve fadeCurve;
	/// <summary>
	/// Starts at 1 so the colours rest at the curve's end until the first Set.
	/// </summary>
	private float _progress = 1;

	private float _speed = 1;

	void Update ()
	{
		_progress += _speed * Time.deltaTime;
		_progress = Mathf.Clamp01(_progress);

		ghostMaterial.SetColor("_Color",Color.Lerp(startColor,endColor,fadeCurve.Evaluate(_progress)));
		ghostTrailMaterial.SetColor("_Color",Color.Lerp(startColor,endColor,fadeCurve.Evaluate(_progress)));
	}

	public void Set (Vector3 start, Vector3 end, float width) {
		// Every point is shifted 0.1 along z, so the markers sit at a different depth than the
		// shot points themselves.
		Vector3 deZ = (Vector3.forward) * 0.1f;
		
		ballGhost.position = start + deZ;
		
		lineRenderer.SetVertexCount(2);
		
		lineRenderer.SetPosition(0, start + deZ);
		lineRenderer.SetPosition(1, end + deZ);
		lineRenderer.SetWidth( width, width );

		lineEnd.position = end + deZ;
		lineEnd.localScale = Vector3.one * width;
	
		// Restarts the fade at the beginning of the curve.
		_progress = 0;
	}
}
