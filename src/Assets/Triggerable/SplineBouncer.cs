/*
 * Builds a wall along a BezierSpline when Generate is called. Generate samples the spline at
 * evenly spaced points and sweeps a rectangular cross-section along them to make the mesh through
 * PolyLine. It also gives the EdgeCollider2D a closed outline of the wall's two sides.
 * OnDrawGizmos marks the same sample points in red.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BezierSpline))]
[RequireComponent(typeof(MeshFilter))]
public class SplineBouncer : MonoBehaviour
{

    //From Editor
    public int pointCount = 10;
    public PolyLine extrusion = new PolyLine();

    //Hard coded
    private float _thickness = .14f;
    private float _depth = 0.5f;

    public void Generate()
    {
        BezierSpline spline = GetComponent<BezierSpline>();
        EdgeCollider2D edgeCollider = GetComponent<EdgeCollider2D>();
        MeshFilter meshFilter = GetComponent<MeshFilter>();

        //Get all the points for the line upfront
        Vector3[] crossSection = new Vector3[pointCount + 1];
        // Samples pointCount + 1 points, so both ends are included. With pointCount 10, t runs 0,
        // 0.1, ..., 1.0, giving 11 points.
        for (int i = 0; i < pointCount + 1; i++)
        {
            float t = (1f/pointCount) * i;
            Vector3 point = spline.GetPoint(t);
            crossSection[i] = point;
        }

        //Descibe the cross section 
        //to extrude along the line
        List<Vector3[]> polyLine = new List<Vector3[]>();
        // The four segments trace a closed rectangle, _thickness wide and _depth deep, centred on
        // the spline.
        polyLine.Add(new Vector3[]{ new Vector3(-.5f*_thickness, 0, 0),
                                    new Vector3(-.5f*_thickness, 0, _depth)});

        polyLine.Add(new Vector3[]{ new Vector3(-.5f*_thickness, 0, _depth),
                                    new Vector3(.5f*_thickness, 0, _depth)});

        polyLine.Add(new Vector3[]{ new Vector3(.5f*_thickness, 0, _depth),
                                    new Vector3(.5f*_thickness, 0, 0)});

        polyLine.Add(new Vector3[]{ new Vector3(.5f*_thickness, 0, 0),
                                    new Vector3(-.5f*_thickness, 0, 0)});

        // The old mesh is destroyed before being replaced, so calling Generate repeatedly does not
        // keep stacking up meshes.
        Object.DestroyImmediate(meshFilter.sharedMesh);
        meshFilter.sharedMesh = PolyLine.GenerateMesh(polyLine, crossSection, transform);

        // Points offset half the thickness to each side of every sample give the wall's two outer
        // edges.
        Vector3[] extrudedLeft = PolyLine.OffsetPoint(new Vector3(-0.5f * _thickness, 0, 0), crossSection, transform);
        Vector3[] extrudedRight = PolyLine.OffsetPoint(new Vector3(0.5f * _thickness, 0, 0), crossSection, transform);

        // Holds 2n + 1 points: the left edge in order, the right edge in reverse, then the first
        // point again to close the loop. Eleven samples give 23 points.
        Vector2[] colliderPoints = new Vector2[(extrudedLeft.Length * 2) + 1];
        for(int i = 0; i < extrudedLeft.Length; i ++)
        {
            colliderPoints[i] = new Vector2(extrudedLeft[i][0], extrudedLeft[i][1]);
        }
        for(int j = 0; j < extrudedRight.Length; j++)
        {
            // The right edge is walked backwards so the outline runs around the wall instead of
            // crossing itself.
            int pointIndex = (extrudedRight.Length-1)-j;
            colliderPoints[extrudedLeft.Length + j] = new Vector2(extrudedRight[pointIndex][0], extrudedRight[pointIndex][1]);
        }
        // Repeating the first point closes the edge collider into a loop.
        colliderPoints[extrudedLeft.Length * 2] = colliderPoints[0];

        edgeCollider.points = colliderPoints;

    }

    void OnDrawGizmos()
    {
        BezierSpline spline = GetComponent<BezierSpline>();
        Gizmos.color = Color.red;
        for (int i = 0; i < pointCount + 1; i++)
        {
            float t = (1f / pointCount) * i;
            Vector3 point = spline.GetPoint(t);
            Gizmos.DrawSphere(point, 0.02f);
        }
    }

}
