/*
 * Builds meshes by sweeping a cross-section profile along a polyline. At each line point the
 * profile is rotated so its up axis follows the line, and inner points average the rotations of
 * their two segments. Each quad between neighbouring rings becomes two triangles. The list
 * overload extrudes each profile and merges the results into one mesh.
 */
using UnityEngine;
using System.Collections.Generic;


public class PolyLine {

	public static Mesh GenerateMesh(Vector3[] profile, Vector3[] points, bool closedProfile = false) {
		return ExtrudeProfile(profile, points, closedProfile);
	}

	/// <summary>
	/// With a transform, worldToLocalMatrix maps the world-space vertices into that object's local
	/// space.
	/// </summary>
	public static Mesh GenerateMesh(List<Vector3[]> profiles, Vector3[] points, Transform transform = null) {
		List<CombineInstance> combinePolys = new List<CombineInstance>();
		for(int i = 0; i < profiles.Count; i++) {
			CombineInstance polyMesh = new CombineInstance();

			polyMesh.mesh = GenerateMesh(profiles[i], points);
			if(transform == null) {
				polyMesh.transform = Matrix4x4.identity;
			} else {
				polyMesh.transform = transform.worldToLocalMatrix;
			}
			combinePolys.Add(polyMesh);
		}

		Mesh combinedMeshes = new Mesh();
		combinedMeshes.CombineMeshes(combinePolys.ToArray());
		return combinedMeshes;
	}

	/// <summary>
	/// Places one offset point per line point the same way ExtrudeProfile places profile points. At
	/// least two line points are needed, since the ends index their neighbour.
	/// </summary>
	public static Vector3[] OffsetPoint(Vector3 inPoint, Vector3[] linePoints, Transform transform = null) {
		
		int lenLinePoints = linePoints.Length;
		if(lenLinePoints == 0) return null;
		
		Vector3[] output = new Vector3[lenLinePoints];
		
		for(int j = 0; j < lenLinePoints; j++) {
			if (j == 0) {
				output[j] = linePoints[0] + (Quaternion.FromToRotation(Vector3.up, linePoints[j + 1] - linePoints[j]) * inPoint);
			} else if (j != lenLinePoints - 1) {
				// Inner points sit halfway between the offsets from the outgoing and incoming
				// segments, giving a mitred joint.
				output[j] = linePoints[j] + Vector3.Lerp(Quaternion.FromToRotation(Vector3.up, linePoints[j + 1] - linePoints[j]) * inPoint, Quaternion.FromToRotation(Vector3.up, linePoints[j] - linePoints[j-1]) * inPoint, 0.5f);
			} else {
				output[j] = linePoints[j] + (Quaternion.FromToRotation(Vector3.up, linePoints[j] - linePoints[j - 1]) * inPoint);
			}
		}
		
		if (transform != null) {
			for(int j = 0; j < lenLinePoints; j++) {
				output[j] = transform.InverseTransformPoint(output[j]);
			}
		}
		return output;
	}

	private static Mesh ExtrudeProfile(Vector3[] profile, Vector3[] linePoints, bool closeProfile = false) {
		int lenLinePoints = linePoints.Length;
		if(lenLinePoints == 0) return null;

		// Ring j occupies indices j*profile.Length onward, e.g. with a four-point profile ring 2
		// starts at 8.
		Vector3[] vertices = new Vector3[lenLinePoints * profile.Length];
		for(int j = 0; j < lenLinePoints; j++) {
			for(int i = 0; i < profile.Length; i++) {
				int index = j * profile.Length + i;

				if (j == 0) {
					vertices[index] = linePoints[j] + (Quaternion.FromToRotation(Vector3.up, linePoints[j + 1] - linePoints[j]) * profile[i]);
				} else if (j != lenLinePoints - 1) {
					vertices[index] = linePoints[j] + Vector3.Lerp(
						Quaternion.FromToRotation(Vector3.up, linePoints[j + 1] - linePoints[j]) * profile[i],
						Quaternion.FromToRotation(Vector3.up, linePoints[j] - linePoints[j-1]) * profile[i],
						0.5f
					);
				} else {
					vertices[index] = linePoints[j] + (Quaternion.FromToRotation(Vector3.up, linePoints[j] - linePoints[j - 1]) * profile[i]);
				}
			}
		}

		int numTrianglePerPost = 3 * 2 * profile.Length;
		int numTris = numTrianglePerPost * (lenLinePoints - 1);
		int[] triangles = new int[numTris];

		// An open profile gets no quad from its last point back to its first, so the last six
		// slots of each segment stay 0.
		int trianglesWithEndPoints = profile.Length;
		if (!closeProfile) {
			trianglesWithEndPoints--;
		}
		for(int j = 0; j < lenLinePoints - 1; j++) {
			for(int i = 0; i < trianglesWithEndPoints; i++) {
				int a = (j * profile.Length) + i;
				int b = ((j + 1) * profile.Length) + i;
				int c = ((j + 1) * profile.Length) + i + 1;
				int d = (j * profile.Length) + i + 1;


				// The closing quad wraps c and d back to the first vertex of each ring.
				if (i == profile.Length - 1) {
					c = (j + 1) * profile.Length;
					d = (j * profile.Length);
				}
				// Winding is c,b,a then d,c,a, e.g. profile 4, j 0, i 1 gives (6,5,1) and (2,6,1);
				// this order sets the face direction used by RecalculateNormals and culling.
				triangles[((j * profile.Length) + i)*6 + 0] = c;
				triangles[((j * profile.Length) + i)*6 + 1] = b;
				triangles[((j * profile.Length) + i)*6 + 2] = a;
				triangles[((j * profile.Length) + i)*6 + 3] = d;
				triangles[((j * profile.Length) + i)*6 + 4] = c;
				triangles[((j * profile.Length) + i)*6 + 5] = a;
			}
		}
		
		Mesh returnMesh = new Mesh();

		returnMesh.vertices = vertices;
		returnMesh.SetTriangles(triangles, 0);
		returnMesh.RecalculateNormals();
		return returnMesh;
	}
}
