// Stand-in for Unity: cameras, textures, meshes and what draws or plays. Nothing is drawn or heard:
// each keeps what it is given, so that a run can read it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor = Color.black;
		public RenderTexture targetTexture;
		float _aspect;
		public static Camera current;

		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return _aspect > 0 ? _aspect : (float)pixelWidth / pixelHeight; } set { _aspect = value; } }

		// An orthographic camera: the ray starts on the camera's plane under the screen point and runs along its forward.
		public Ray ScreenPointToRay(Vector3 p) {
			// Perspective is never used, unlike Unity, which casts from the camera's position
			// through the point when the camera is not orthographic.
			float x = (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect;
			float y = (p.y / pixelHeight * 2 - 1) * orthographicSize;
			return new Ray(transform.position + transform.right * x + transform.up * y, transform.forward);
		}

		// No scene is drawn: the target is filled with the background colour.
		public void Render() {
			if (targetTexture != null) targetTexture.Fill(backgroundColor);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24 }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal byte[] pixels;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; }
		internal void Fill(Color c) {
			byte[] rgba = { (byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255) };
			for (int i = 0; i < pixels.Length; i++) pixels[i] = rgba[i & 3];
		}
	}

	public class Texture2D : Texture
	{
		byte[] _pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width; this.height = height;
			_pixels = new byte[width * height * 3];
		}

		// Copies from the active render texture (the screen, blank, when there is none).
		public void ReadPixels(Rect source, int destX, int destY) {
			RenderTexture rt = RenderTexture.active;
			// With no active render texture nothing is copied and the texture keeps its earlier
			// bytes, whereas Unity reads from the screen.
			if (rt == null) return;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					for (int c = 0; c < 3; c++)
						_pixels[((destY + y) * width + destX + x) * 3 + c] = rt.pixels[(((int)source.y + y) * rt.width + (int)source.x + x) * 4 + c];
		}

		public byte[] EncodeToPNG() {
			var stream = new MemoryStream();
			new ImageWriter().WritePng(_pixels, width, height, ColorComponents.RedGreenBlue, stream);
			return stream.ToArray();
		}
	}

	public class Material : Object
	{
		Dictionary<string, float> _floats = new Dictionary<string, float>();
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public void SetFloat(string name, float value) { _floats[name] = value; }
		public float GetFloat(string name) { return _floats.TryGetValue(name, out float v) ? v : 0; }
		public void SetColor(string name, Color value) { _colors[name] = value; }
		public Color GetColor(string name) { return _colors.TryGetValue(name, out Color v) ? v : new Color(0, 0, 0, 0); }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		/// <summary>
		/// The submesh index is ignored and the whole triangle list replaced, unlike Unity, which
		/// keeps a separate triangle list for each submesh.
		/// </summary>
		public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles; }

		public void RecalculateNormals() {
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 a = vertices[triangles[i]], n = Vector3.Cross(vertices[triangles[i + 1]] - a, vertices[triangles[i + 2]] - a).normalized;
				for (int k = 0; k < 3; k++) normals[triangles[i + k]] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}

		// Into one mesh, each part's vertices moved by its instance's transform.
		public void CombineMeshes(CombineInstance[] combine) {
			var v = new List<Vector3>();
			var t = new List<int>();
			foreach (CombineInstance c in combine) {
				t.AddRange(c.mesh.triangles.Select(i => i + v.Count));
				v.AddRange(c.mesh.vertices.Select(c.transform.MultiplyPoint3x4));
			}
			// Only vertices and triangles are merged and normals recomputed, and uv keeps its
			// earlier array, whereas Unity also combines the parts' uvs and transforms their
			// normals.
			vertices = v.ToArray();
			triangles = t.ToArray();
			RecalculateNormals();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class MeshRenderer : Behaviour
	{
		public Material material;
	}

	public class LineRenderer : Behaviour
	{
		public List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
		public float startWidth = 1, endWidth = 1;
		public void SetVertexCount(int count) {
			while (positions.Count < count) positions.Add(Vector3.zero);
			positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position) {
			if (index >= positions.Count) SetVertexCount(index + 1);
			positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return positions[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { return _bools.TryGetValue(name, out bool v) && v; }
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true from then on, whereas Unity clears it when the clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	// Particles are not simulated: particleCount is how many were emitted.
	public class ParticleSystem : Component
	{
		public float startSize = 1, startLifetime = 1;
		public int particleCount;
		public List<(Vector3 position, Vector3 velocity)> emitted = new List<(Vector3, Vector3)>();
		public void Emit(int count) { particleCount += count; }
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) {
			particleCount++;
			emitted.Add((position, velocity));
		}
	}
}
