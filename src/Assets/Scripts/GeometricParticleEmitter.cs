/*
 * Emits a fan of count particles spread evenly across an arc of angle degrees around the object's
 * local up direction. Each particle starts offset units out along its own direction and moves
 * outward at velocity. The gizmo draws the two edge rays of that arc.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class GeometricParticleEmitter : MonoBehaviour {
	
	ParticleSystem _particles;
	
	public int count = 5;
	public float angle = 90;
	public float offset = 0.2f;
	
	public float velocity = 2.0f;

	// Use this for initialization
	void Start () {
		
		_particles = GetComponent<ParticleSystem>();
	}
	
	public void Emit () {
		for (int i = 0; i < count; i++) {
			Quaternion direction = Quaternion.AngleAxis(angle * -0.5f, Vector3.forward);

			// Spacing that puts the first particle at -angle/2 and the last at +angle/2, so count
			// must be at least 2. With count 5 and angle 90 the particles sit at -45, -22.5, 0,
			// 22.5 and 45 degrees.
			float step = angle / (count - 1);
			direction = direction * Quaternion.AngleAxis( step * i, Vector3.forward );
			
			Vector3 pos = direction * ( Vector3.up * offset );
			
			// Each particle uses the system's own start size and lifetime, with a white colour.
			_particles.Emit( pos, ( direction * Vector3.up ) * velocity, _particles.startSize, _particles.startLifetime, Color.white );
		}
	}
	
	void OnDrawGizmos () {
		
		Gizmos.color = Color.blue;
		
		// Draws a one-unit line along each edge of the arc, starting offset units from the centre,
		// in world space via TransformPoint.
		Gizmos.DrawLine( transform.TransformPoint( Quaternion.AngleAxis(angle * -0.5f, Vector3.forward) * ( Vector3.up * offset ) ), transform.TransformPoint( Quaternion.AngleAxis(angle * -0.5f, Vector3.forward) * ( Vector3.up * offset + Vector3.up ) ) );
			
		Gizmos.DrawLine( transform.TransformPoint( Quaternion.AngleAxis(angle * 0.5f, Vector3.forward) * ( Vector3.up * offset ) ), transform.TransformPoint( Quaternion.AngleAxis(angle * 0.5f, Vector3.forward) * ( Vector3.up * offset + Vector3.up ) ) );

	}
}
