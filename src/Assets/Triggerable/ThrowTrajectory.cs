/*
 * Draws predicted ballistic arcs into two LineRenderers: liveLine while aiming and ghostLine for
 * the last shot. Both public setters negate the vector they are given, so an arc from a pull-back
 * drag points the opposite way. The arc is sampled at fixed time steps under Physics2D gravity.
 */
using UnityEngine;

public class ThrowTrajectory : MonoBehaviour {

    public LineRenderer liveLine;
    public LineRenderer ghostLine;
    float timeStep = 0.02f;
    int pointCount =15;

    public void SetLiveLine(Vector3 origin, Vector3 velocity, float lineWidth)
    {
        // Negating turns a drag vector into a launch direction; a drag to the left draws the arc
        // to the right.
        setTrajectoryPoints(origin, -velocity, liveLine, lineWidth);
    }

    public void SetGhostLine(Vector3 origin, Vector3 velocity, float lineWidth)
    {
        setTrajectoryPoints(origin, -velocity, ghostLine, lineWidth);
    }

    void setTrajectoryPoints(Vector3 pStartPosition, Vector3 pVelocity, LineRenderer lineRenderer, float lineWidth)
    {
        lineRenderer.SetWidth(lineWidth, lineWidth);
        // Launch speed is seven times the vector's length in x and y, so a (3, 4) vector gives 35.
        float velocity = Mathf.Sqrt((pVelocity.x * pVelocity.x) + (pVelocity.y * pVelocity.y)) * 7;
        float angle = Mathf.Rad2Deg * (Mathf.Atan2(pVelocity.y, pVelocity.x));
        float fTime = 0f;

        // Time starts at one step, so point 0 is the origin and points 1..14 sit at 0.02 to 0.28
        // seconds. The renderer needs room for all 15 positions.
        fTime += timeStep;
        lineRenderer.SetPosition(0, pStartPosition);
        for (int i = 1; i < pointCount; i++)
        {
            float dx = velocity * fTime * Mathf.Cos(angle * Mathf.Deg2Rad);
            // Standard projectile motion: dx = v t cos θ and dy = v t sin θ - g t² / 2, using the
            // magnitude of Physics2D.gravity as g.
            float dy = velocity * fTime * Mathf.Sin(angle * Mathf.Deg2Rad) - (Physics2D.gravity.magnitude * fTime * fTime / 2.0f);
            Vector3 pos = new Vector3(pStartPosition.x + dx, pStartPosition.y + dy, pStartPosition.z);
            lineRenderer.SetPosition(i, pos);
            fTime += timeStep;
        }

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
