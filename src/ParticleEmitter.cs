/*
 * Emits a burst of 15 particles when an oriented box around this object overlaps the collision
 * mask, at most once per cooldown.
 */
using UnityEngine;

public class ParticleEmitter : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem particles;

    [SerializeField]
    private LayerMask collisionMask;

    [SerializeField]
    private Vector3 boxCenter;

    [SerializeField]
    private Vector3 boxSize;

    [SerializeField]
    private float cooldown = 0;

    private float lastTimeEmitted;

    // Update is called once per frame
    void Update()
    {
        if(CheckCollision()){
            // With cooldown 0, a burst fires on every frame the overlap lasts.
            if(Time.time > lastTimeEmitted + cooldown)
                EmitParticles();
        }
    }

    bool CheckCollision(){
        // boxCenter is local to this transform. CheckBox takes half extents, so boxSize is the
        // full size, matching the gizmo cube.
        return Physics.CheckBox(transform.TransformPoint(boxCenter), (boxSize / 2), transform.rotation, collisionMask);
    }

    void EmitParticles(){
        lastTimeEmitted = Time.time;
        particles.Emit(15);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireCube(boxCenter, boxSize);
    }
}
