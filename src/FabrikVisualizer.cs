/*
 * Draws a Fabrik chain between two transforms with the attached LineRenderer, solving it again
 * each frame from their current positions. Setup must run before the first Update.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class FabrikVisualizer : MonoBehaviour
{
    Transform start;
    Transform end;
    Fabrik fabrik;
    LineRenderer lineRenderer;

    public void Setup(Transform start, Transform end, int resolution, float length){
        this.start = start;
        this.end = end;
        fabrik = new Fabrik(start.position, end.position, resolution, length);
        lineRenderer = GetComponent<LineRenderer>();
    }

    private void Update() {
        Calculate();
    }

    private void Calculate()
    {
        fabrik.SetStartEnd(start.position, end.position);
        fabrik.Calculate();
        // The count is set first, so that SetPositions fills every point of the chain.
        lineRenderer.positionCount = fabrik.points.Count;
        lineRenderer.SetPositions(fabrik.points.ToArray());
    }
}
