using UnityEngine;

public class BezierSpline : MonoBehaviour {

	// local control points: each cubic segment takes 4, sharing its ends with its neighbours
	public Vector3[] points;

	public Vector3 GetPoint (float t) {
		int segments = (points.Length - 1) / 3;
		t = Mathf.Clamp01(t) * segments;
		int i = (int)t;
		if (i >= segments) {
			i = segments - 1;
		}
		t -= i;
		i *= 3;
		float u = 1f - t;
		return transform.TransformPoint(u * u * u * points[i] + 3f * u * u * t * points[i + 1] + 3f * u * t * t * points[i + 2] + t * t * t * points[i + 3]);
	}
}
