/*
 * Poses a two-segment leg between baseJoint and this object's position each frame. It solves a
 * three-point Fabrik chain with an attractor one unit above this transform, so the knee bends
 * upward. Leg calls Setup from its Start, and fabrik is null until then.
 */
using UnityEngine;

public class LegVisualizer : MonoBehaviour
{
    [Header("References")]
    public Transform baseJoint;
    [Space(20)]
    public Transform baseSegment;
    public Transform topSegment;

    Fabrik fabrik;



    public float segmentRadius = 0.1f;
    public void Setup(float length)
    {
        fabrik = new Fabrik(baseJoint.position, transform.position, 2, length);
    }

    // Update is called once per frame
    void Update()
    {
        // The attractor straight above pulls the middle point up, which chooses the knee-up bend
        // among those that fit.
        fabrik.SetAttractor(transform.position + Vector3.up);
        fabrik.SetStartEnd(baseJoint.position, transform.position);
        fabrik.Calculate();
        UpdateSegments(fabrik.points[0], fabrik.points[1], fabrik.points[2]);

        UpdateSegmentsRotations();
    }

    void UpdateSegmentsRotations(){
        Transform upperBone = baseSegment.GetChild(0);
        Vector3 targetDir = (baseSegment.position - transform.position).normalized;
        upperBone.rotation = Quaternion.LookRotation(targetDir);
        upperBone.Rotate(75, 0, 0);
    }

    public void UpdateSegments(Vector3 A, Vector3 B, Vector3 C){
        PlaceSegment(baseSegment, A, B);
        // The top segment is anchored at the foot end and aims back at the knee.
        PlaceSegment(topSegment, C, B);
    }

    public void PlaceSegment(Transform segment, Vector3 A, Vector3 B){
        segment.position = A;
        segment.LookAt(B);
        // LookAt aims local +z at B. The 90 degree turn about X then makes local +y point at B
        // instead.
        segment.Rotate(90, 0, 0);
    }


    private void OnDrawGizmos() {
        if(fabrik == null){
            return;
        }

        Gizmos.color = Color.blue;

        foreach(var point in fabrik.points){
            Gizmos.DrawWireSphere(point, 0.15f);
        }


    }
}
