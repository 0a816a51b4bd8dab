// Stand-in for Unity: 3D picking (ray casts against box and mesh colliders) and the 2D physics types.
// 2D physics is not simulated: the host reports contacts (Host.Contact) as the physics engine would.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		/// <summary>
		/// Colliders other than the box and mesh kinds here are never hit, whereas Unity's own
		/// shapes, such as spheres and capsules, answer ray casts.
		/// </summary>
		public virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center, d = transform.InverseTransformVector(ray.direction);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++) {
				float h = size[i] / 2;
				if (Math.Abs(d[i]) < 1e-9f) {
					if (o[i] < -h || o[i] > h) return false;
					continue;
				}
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0 || near > maxDistance) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0 ? -1 : 1;
			hit = new RaycastHit { point = ray.GetPoint(near), normal = transform.TransformVector(n).normalized, distance = near, collider = this };
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		// A triangle is hit only from its front (Cross(b - a, c - a) facing back along the ray); the nearest hit wins.
		public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			if (sharedMesh == null) return false;
			bool found = false;
			int[] tris = sharedMesh.triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3) {
				Vector3 a = transform.TransformPoint(sharedMesh.vertices[tris[i]]);
				Vector3 ab = transform.TransformPoint(sharedMesh.vertices[tris[i + 1]]) - a, ac = transform.TransformPoint(sharedMesh.vertices[tris[i + 2]]) - a;
				Vector3 n = Vector3.Cross(ab, ac);
				float facing = Vector3.Dot(n, ray.direction);
				if (facing >= -1e-9f) continue;
				Vector3 ao = ray.origin - a;
				float t = -Vector3.Dot(n, ao) / facing;
				Vector3 q = Vector3.Cross(ao, ray.direction);
				float u = -Vector3.Dot(ac, q) / facing, v = Vector3.Dot(ab, q) / facing;
				if (t < 0 || t > maxDistance || u < 0 || v < 0 || u + v > 1 || (found && t >= hit.distance)) continue;
				hit = new RaycastHit { point = ray.GetPoint(t), normal = n.normalized, distance = t, collider = this };
				found = true;
			}
			return found;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			// When nothing is hit, hit keeps an infinite distance and no collider, whereas Unity
			// leaves a default RaycastHit whose distance is 0.
			hit = new RaycastHit { distance = float.PositiveInfinity };
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
				if (c.Raycast(ray, out RaycastHit h, float.PositiveInfinity) && h.distance < hit.distance) { hit = h; found = true; }
			return found;
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
	}

	public class Rigidbody2D : Component
	{
		bool _sleeping;
		Vector2 _velocity;
		public float angularVelocity;
		public bool isKinematic;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.rotation.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }
		public Vector2 velocity { get { return _velocity; } set { _velocity = value; _sleeping = false; } }
		public void Sleep() { _sleeping = true; }
		public bool IsSleeping() { return _sleeping; }
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class EdgeCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }

	public class Collision2D
	{
		public Collision2D(Collider2D collider) { this.collider = collider; }
		public Collider2D collider { get; private set; }
	}
}
