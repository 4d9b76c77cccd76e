/*
 * Solves a chain of points pinned to a start and an end, using repeated backward and forward
 * passes that keep neighbours one segment length apart. It then optionally bends each inner point
 * toward an attractor. The constructor's positions only seed the initial straight line; the start
 * and end fields stay at zero until SetStartEnd, so that call must come before Calculate. Callers
 * read the result directly from points.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fabrik
{
    public List<Vector3> points = new List<Vector3>();
    public List<float> lengths = new List<float>();

    public int maxIterations = 10;
    public float minPrecision = 0.1f;

    private float segmentLength;
    private Vector3 attractorPosition;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private bool enableAttractor;

    public Fabrik(Vector3 startPosition, Vector3 endPosition, int resolution, float lineLength, bool enableAttractor = true)
    {
        // resolution is the number of segments, giving resolution + 1 points. For example, length
        // 3 with resolution 2 gives segments of 1.5.
        segmentLength = lineLength / resolution;
        for (int i = 0; i <= resolution; i++)
        {
            points.Add(Vector3.Lerp(startPosition, endPosition, (float)i / resolution));

            if (i < resolution)
            {
                lengths.Add(segmentLength);
            }
        }
        this.enableAttractor = enableAttractor;
        
    }

    /// <summary>
    /// Changes the spacing Calculate uses; lengths keeps the constructor's values. Needs at least
    /// two points.
    /// </summary>
    public void SetTotalLength(float len){
        segmentLength = len / (points.Count - 1);
    }

    public void SetStartEnd(Vector3 start, Vector3 end){
        startPosition = start;
        endPosition = end;
    }

    public void SetAttractor(Vector3 attractor){
        attractorPosition = attractor;
    }



    /// <summary>
    /// The exit check reads iteration before incrementing it, so the passes run maxIterations + 2
    /// times: with 10, the loop breaks after the twelfth pass.
    /// </summary>
    public void Calculate(){
        int count = points.Count;
        float length = segmentLength;

        int iteration = 0;
        while (true)
        {
            // Backward pass: pin the last point to the end, then pull each earlier point to one
            // segment length from its successor, keeping its current direction.
            points[count - 1] = endPosition;
            for (int i = count - 2; i >= 0; i--)
            {
                points[i] = points[i + 1] + (points[i] - points[i + 1]).normalized * length;
            }

            // The forward pass re-pins the start, so after the final pass the first point is
            // exact. The last point reaches the end only when the target is within reach.
            points[0] = startPosition;
            for (int i = 1; i <= count - 1; i++)
            {
                points[i] = points[i - 1] + (points[i] - points[i -1]).normalized * length;
            }

            if(iteration ++ > maxIterations){
                break;
            }
        }

        if(!enableAttractor)
            return;

        // attractor
        for (int i = 1; i < count - 1; i++){
            // The plane's normal runs from the previous point to the next one. The inner point is
            // turned about that normal until its projection lines up with the attractor's
            // projection.
            var attractorPlane = new Plane(points[i + 1] - points[i - 1], points[i - 1]);
            Vector3 attractorRelativeToPlane = attractorPlane.ClosestPointOnPlane(attractorPosition);
            Vector3 positionRelativeToPlane = attractorPlane.ClosestPointOnPlane(points[i]);
            float angle = Vector3.SignedAngle(positionRelativeToPlane - points[i - 1], attractorRelativeToPlane - points[i - 1], attractorPlane.normal);
            // Both neighbours lie on the rotation axis, so both segment lengths stay the same.
            points[i] = Quaternion.AngleAxis(angle, attractorPlane.normal) * (points[i] - points[i - 1]) + points[i - 1];
        }

    }

    /// <summary>
    /// Empties both lists. Only the constructor adds points, so a new chain needs a new Fabrik.
    /// </summary>
    public void Clear(){
        points.Clear();
        lengths.Clear();
    }

    
    
}
