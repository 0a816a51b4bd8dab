/*
 * Drives the game through string commands passed to Run and scene changes with GoTo, then checks
 * the results: written PNG files, generated meshes and colliders, repositioned buttons, animated
 * materials, sounds and particles, and recorded gizmo calls. AssertPng reads only a file's header
 * to confirm its pixel size.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Screenshots, geometry, screen-aligned UI, effects and gizmos.
public class ToolTests : GameTest
{
	static void AssertPng(string path, int width, int height) {
		byte[] png = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		// After the 8-byte PNG signature come the IHDR chunk's length and type, so width is the
		// big-endian int at bytes 16–19 and height at 20–23; 720 is stored as 0, 0, 2, 0xD0.
		Assert.Equal(width, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
		Assert.Equal(height, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
	}

	[Fact]
	public void ScreenshotsAreWritten() {
		Run("down 360 1184", "up 360 1184");
		AssertPng(Path.Combine(saves, "Trick_Shot_Screenshot.png"), 720, 1280);

		RanderCameraImage camera = Object.FindObjectOfType<RanderCameraImage>();
		camera.imageWidth = 4;
		camera.imageHeight = 3;
		camera.scaleFactor = 2;
		Run("send MainCamera SaveImage");
		// The expected size is the 4×3 image scaled by 2.
		AssertPng(Path.Combine(saves, "CameraSave.png"), 8, 6);

		// Screen size is checked twice: after one frame the width is 960, and nine frames later
		// the screen is 1920×1080 with time scale at 1.
		Run("send MainCamera StartQueue", "frames 1");
		Assert.Equal(960, Screen.width);
		Run("frames 9");
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1080, Screen.height);
		Assert.Equal(1, Time.timeScale);
		foreach (var (name, width, height) in new[] { ("3.5_inch", 960, 640), ("ipad", 2048, 1536) }) {
			string shot = "/Users/galvitra/unity_tests/trick_shot/Screenshots/" + name + "/Splash_" + name + "_0.png";
			AssertPng(shot, width, height);
			// Deleting each shot means a later run cannot pass on a stale file.
			File.Delete(shot);
		}
	}

	[Fact]
	public void PadAndBouncerMeshesAreBuilt() {
		GoTo("WarmUp");
		Mesh pad = Get<MeshFilter>("LaunchPad").sharedMesh;
		Assert.Equal(36, pad.vertices.Length);
		Assert.Equal(54, pad.triangles.Length);
		Assert.Same(pad, Get<MeshCollider>("LaunchPad").sharedMesh);

		Run("send Bouncer Generate");
		Assert.Equal(4 * 11 * 2, Get<MeshFilter>("Bouncer").sharedMesh.vertices.Length);
		Vector2[] outline = Get<EdgeCollider2D>("Bouncer").points;
		// 23 points whose first equals the last form a closed loop of 22 distinct points.
		Assert.Equal(23, outline.Length);
		Assert.Equal(outline[0], outline[22]);
		// The closing seam (point 21 back to 0) and the gap between points 10 and 11 both span
		// 0.14.
		Assert.Equal(0.14f, (outline[0] - outline[21]).magnitude, 3);
		Assert.Equal(0.14f, (outline[10] - outline[11]).magnitude, 3);
		Near(new Vector3(0.5f, 0.45f, 0), (Vector3)(outline[5] + outline[16]) * 0.5f);
	}

	[Fact]
	public void ScreenAlignedGoesToItsBottomCorner() {
		Transform menu = Program.Find("MenuButton").transform, next = Program.Find("NextButton").transform;
		// Zeroing both positions first means only UpdatePosition can have placed them.
		menu.localPosition = next.localPosition = Vector3.zero;
		Run("send MenuButton UpdatePosition", "send NextButton UpdatePosition");
		// The buttons are mirrored in x and share the same y.
		Near(new Vector3(-2.0625f, -4.25f, 0), menu.localPosition);
		Near(new Vector3(2.0625f, -4.25f, 0), next.localPosition);
	}

	[Fact]
	public void EffectsAnimate() {
		GoTo("WarmUp");
		Shoot();
		Material ghost = Object.FindObjectOfType<Ghost>().ghostMaterial;
		Assert.InRange(ghost.GetColor("_Color").a, 0.9f, 1f);
		Material portal = Object.FindObjectOfType<MaterialAnimator>().materials[0];
		float time = portal.GetFloat("_InGameTime");
		Run("enter GoalTrigger", "frames 30");
		// Thirty frames add 0.5, wrapped by % 1, so 0.7 becomes 0.2.
		Assert.Equal((time + 0.5f) % 1, portal.GetFloat("_InGameTime"), 3);
		Assert.True(Object.FindObjectOfType<AudioPlayer>().doorsClose.isPlaying);
		// Euler angles wrap into 0–360, so this range means the lid is turned between −25 and −15
		// degrees.
		Assert.InRange(Level.goal.rLid.localEulerAngles.z, 335, 345);
		Run("frames 32");
		Assert.Equal(0, ghost.GetColor("_Color").a);
		Assert.Equal(0, Level.goal.rLid.localEulerAngles.z, 3);
		ParticleSystem particles = Level.goal.particles.GetComponent<ParticleSystem>();
		Assert.Equal(5, particles.particleCount);
		// Speed 2 at 45° gives 2·cos 45° ≈ 1.414 per axis; index 2 points straight up at 90° and
		// index 4 at 135°.
		Near(new Vector3(1.414f, 1.414f, 0), particles.emitted[0].velocity, 0.01f);
		Near(new Vector3(0, 2, 0), particles.emitted[2].velocity, 0.01f);
		Near(new Vector3(-1.414f, 1.414f, 0), particles.emitted[4].velocity, 0.01f);
	}

	[Fact]
	public void GizmosAreDrawn() {
		GameObject editor = new GameObject("Editor");
		editor.AddComponent<Grid>();
		editor.AddComponent<Guides>();
		GoTo("CrossPortal");
		Host.DrawGizmos();
		Assert.Contains(Gizmos.drawn, g => g.color.Equals(Color.black) && g.from.Equals(new Vector3(5, 0, 0)));
		Assert.Contains(Gizmos.drawn, g => g.from.x == -1000000 && g.to.x == 1000000);
		Assert.Contains(Gizmos.drawn, g => g.color.Equals(Color.red) && g.from.Equals(Get<Teleporter>("PortalA").transform.position));
		Assert.Equal(2 + 2, Gizmos.drawn.Count(g => g.color.Equals(Color.blue)));
		GoTo("WarmUp");
		// Clearing keeps CrossPortal's gizmos out of the WarmUp count.
		Gizmos.drawn.Clear();
		Host.DrawGizmos();
		Assert.Equal(11, Gizmos.drawn.Count(g => g.radius == 0.02f));
	}
}
