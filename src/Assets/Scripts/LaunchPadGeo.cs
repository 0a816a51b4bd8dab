/*
 * Builds a rectangular pad mesh, width by height and centred on the object. It has a flat inner
 * face, a border band lineWidth wide made of four trapezoids, and four side walls reaching back to
 * z = _wallDepth. UVs give the face and walls flat colours and tile the border along its length.
 * UpdateGeo runs on Start and can be called again after the size fields change; it assigns the
 * mesh to both the MeshFilter and the MeshCollider.
 */
using UnityEngine;

public class LaunchPadGeo : MonoBehaviour {

	public float width = 1;
	public float height = 1;
	public float lineWidth = 0.05f;

	/// <summary>
	/// Walls extend toward negative z from the front face at z 0.
	/// </summary>
	private float _wallDepth = -0.2f;
	
	// Use this for initialization
	void Start () {
		GetComponent<MeshFilter>().sharedMesh = new Mesh();
		UpdateGeo();
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	public void UpdateGeo(){
		// Abs keeps the border inset inward even if lineWidth is negative. The tile count below
		// uses lineWidth with its sign.
		float w = Mathf.Abs(lineWidth);
		
		Mesh mesh = new Mesh();
		
		// 36 vertices: 4 for the inner face, 16 for the four border quads and 16 for the four
		// walls. Quads share no vertices, so each can carry its own UVs.
		Vector3[] vertices = new Vector3[36];
		
		// Inner face: the rectangle inset by w on every side.
		vertices[0] = new Vector3(width * -0.5f + w, height * -0.5f + w, 0);
		vertices[1] = new Vector3(width * -0.5f + w, height * 0.5f - w, 0);
		vertices[2] = new Vector3(width * 0.5f - w, height * 0.5f - w, 0);
		vertices[3] = new Vector3(width * 0.5f - w, height * -0.5f + w, 0);
		
		// Bottom border: outer corners on the rectangle's edge and inner corners inset by w,
		// forming a trapezoid that meets the neighbouring borders at the corners.
		vertices[4] = new Vector3(width * -0.5f, height * -0.5f, 0);
		vertices[5] = new Vector3(width * -0.5f + w, height * -0.5f + w, 0);
		vertices[6] = new Vector3(width * 0.5f - w, height * -0.5f + w, 0);
		vertices[7] = new Vector3(width * 0.5f, height * -0.5f, 0);
		
		// Left border, ordered outer bottom, outer top, inner top, inner bottom.
		vertices[8] = new Vector3(width * -0.5f, height * -0.5f, 0);
		vertices[9] = new Vector3(width * -0.5f, height * 0.5f, 0);
		vertices[10] = new Vector3(width * -0.5f + w, height * 0.5f - w, 0);
		vertices[11] = new Vector3(width * -0.5f + w, height * -0.5f + w, 0);
		
		// Top border.
		vertices[12] = new Vector3(width * -0.5f + w, height * 0.5f - w, 0);
		vertices[13] = new Vector3(width * -0.5f, height * 0.5f, 0);
		vertices[14] = new Vector3(width * 0.5f, height * 0.5f, 0);
		vertices[15] = new Vector3(width * 0.5f - w, height * 0.5f - w, 0);
		
		// Right border.
		vertices[16] = new Vector3(width * 0.5f - w, height * -0.5f + w, 0);
		vertices[17] = new Vector3(width * 0.5f - w, height * 0.5f - w, 0);
		vertices[18] = new Vector3(width * 0.5f, height * 0.5f, 0);
		vertices[19] = new Vector3(width * 0.5f, height * -0.5f, 0);
		
				
		// Bottom wall, joining the front edge at z 0 to the same edge at _wallDepth. The next
		// three quads are the left, top and right walls.
		vertices[20] = new Vector3(width * -0.5f, height * -0.5f, 0);
		vertices[21] = new Vector3(width * 0.5f, height * -0.5f, 0);
		vertices[22] = new Vector3(width * -0.5f, height * -0.5f, _wallDepth);
		vertices[23] = new Vector3(width * 0.5f, height * -0.5f, _wallDepth);
		
		vertices[24] = new Vector3(width * -0.5f, height * 0.5f, _wallDepth);
		vertices[25] = new Vector3(width * -0.5f, height * 0.5f, 0);
		vertices[26] = new Vector3(width * -0.5f, height * -0.5f, 0);
		vertices[27] = new Vector3(width * -0.5f, height * -0.5f, _wallDepth);
		
		vertices[28] = new Vector3(width * -0.5f, height * 0.5f, _wallDepth);
		vertices[29] = new Vector3(width * 0.5f, height * 0.5f, _wallDepth);
		vertices[30] = new Vector3(width * 0.5f, height * 0.5f, 0);
		vertices[31] = new Vector3(width * -0.5f, height * 0.5f, 0);
		
		vertices[32] = new Vector3(width * 0.5f, height * 0.5f, 0);
		vertices[33] = new Vector3(width * 0.5f, height * 0.5f, _wallDepth);
		vertices[34] = new Vector3(width * 0.5f, height * -0.5f, 0);
		vertices[35] = new Vector3(width * 0.5f, height * -0.5f, _wallDepth);
		
		mesh.vertices = vertices;
		
		// Border tiles per side. The int cast truncates and the halving is integer division: width
		// 2 with lineWidth 0.5 gives 4, then 2; width 2.5 gives 5, which also becomes 2.
		float blocksInX = (int)(width / lineWidth) / 2;
		float blocksInY = (int)(height / lineWidth) / 2;

		Vector2[] uvs = new Vector2[36];
		
		// The whole inner face samples one fixed UV point, giving it a single flat colour.
		uvs[0] = new Vector2(0.1f,.1f);
		uvs[1] = new Vector2(0.1f,.1f);
		uvs[2] = new Vector2(0.1f,.1f);
		uvs[3] = new Vector2(0.1f,.1f);
		
		// Border UVs run u from 0 to the tile count along the side, so a repeating texture tiles
		// once per tile. Inner corners are pulled in by 0.5 to follow the trapezoid, and v spans
		// 0.5 to 1 across the band.
		uvs[4] = new Vector2(0f, 0.5f);
		uvs[5] = new Vector2(0.5f, 1f);
		uvs[6] = new Vector2(blocksInX - 0.5f, 1f);
		uvs[7] = new Vector2(blocksInX, 0.5f);
		
		uvs[8] = new Vector2(0.0f, 1f);
		uvs[9] = new Vector2(blocksInY, 1f);
		uvs[10] = new Vector2(blocksInY - 0.5f, 0.5f);
		uvs[11] = new Vector2(0.5f, 0.5f);
		
		uvs[12] = new Vector2(blocksInX - 0.5f, 1f);
		uvs[13] = new Vector2(blocksInX, 0.5f);
		uvs[14] = new Vector2(0f, 0.5f);
		uvs[15] = new Vector2(0.5f, 1f);
		
		uvs[16] = new Vector2(blocksInY - 0.5f, 0.5f);
		uvs[17] = new Vector2(0.5f, 0.5f);
		uvs[18] = new Vector2(0.0f, 1f);
		uvs[19] = new Vector2(blocksInY, 1f);
		
		
		// Every wall vertex shares one UV point, giving the walls a single flat colour.
		uvs[20] = new Vector2(0.9f, 0.1f);
		uvs[21] = new Vector2(0.9f, 0.1f);
		uvs[22] = new Vector2(0.9f, 0.1f);
		uvs[23] = new Vector2(0.9f, 0.1f);
		
		uvs[24] = new Vector2(0.9f, 0.1f);
		uvs[25] = new Vector2(0.9f, 0.1f);
		uvs[26] = new Vector2(0.9f, 0.1f);
		uvs[27] = new Vector2(0.9f, 0.1f);
		
		uvs[28] = new Vector2(0.9f, 0.1f);
		uvs[29] = new Vector2(0.9f, 0.1f);
		uvs[30] = new Vector2(0.9f, 0.1f);
		uvs[31] = new Vector2(0.9f, 0.1f);
		
		uvs[32] = new Vector2(0.9f, 0.1f);
		uvs[33] = new Vector2(0.9f, 0.1f);
		uvs[34] = new Vector2(0.9f, 0.1f);
		uvs[35] = new Vector2(0.9f, 0.1f);
		
		mesh.uv = uvs;
		
		// 18 triangles, two for each of the nine quads.
		int[] triangles = new int[54];
		
		triangles[0] = 0;
		triangles[1] = 1;
		triangles[2] = 2;
		
		triangles[3] = 0;
		triangles[4] = 2;
		triangles[5] = 3;
		
		triangles[6] = 4;
		triangles[7] = 5;
		triangles[8] = 6;
		
		triangles[9] = 4;
		triangles[10] = 6;
		triangles[11] = 7;
		
		// The left border is split along its 9–11 diagonal, following the vertex order it was
		// built with.
		triangles[12] = 8;
		triangles[13] = 9;
		triangles[14] = 11;
		
		triangles[15] = 11;
		triangles[16] = 9;
		triangles[17] = 10;
		
		triangles[18] = 12;
		triangles[19] = 13;
		triangles[20] = 14;
		
		triangles[21] = 12;
		triangles[22] = 14;
		triangles[23] = 15;
		
		triangles[24] = 16;
		triangles[25] = 17;
		triangles[26] = 18;
		
		triangles[27] = 16;
		triangles[28] = 18;
		triangles[29] = 19;
		
		// Wall triangles index from vertex 20 on, each quad following its own vertex layout.
		triangles[30] = 22;
		triangles[31] = 20;
		triangles[32] = 21;
		
		triangles[33] = 22;
		triangles[34] = 21;
		triangles[35] = 23;

		triangles[36] = 27;
		triangles[37] = 24;
		triangles[38] = 25;
		
		triangles[39] = 27;
		triangles[40] = 25;
		triangles[41] = 26;

		triangles[42] = 31;
		triangles[43] = 28;
		triangles[44] = 29;
		
		triangles[45] = 31;
		triangles[46] = 29;
		triangles[47] = 30;
		
		triangles[48] = 34;
		triangles[49] = 32;
		triangles[50] = 33;
		
		triangles[51] = 34;
		triangles[52] = 33;
		triangles[53] = 35;
		
		mesh.triangles = triangles;
		
		// Each call builds a fresh mesh and hands it to both the renderer and the collider, so the
		// pad's shape and collision always match.
		GetComponent<MeshFilter>().sharedMesh = mesh;
		GetComponent<MeshCollider>().sharedMesh = mesh;
	}
}
