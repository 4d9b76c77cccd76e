/*
 * Moves a rigidbody spider along a direction set by subclasses, and animates its head and legs
 * from a heading offset smoothed from velocity. Each unpaused Update first eases the offset toward
 * the current velocity. It then sets the velocity and snaps the root to the body. Next it turns
 * the head, and finally it hands the offset to LegsManager so the foot targets lean with motion.
 */
using UnityEngine;

public class SpiderController : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    private Transform body;

    [SerializeField]
    private Transform head;

    [SerializeField]
    private Transform headYawAnchor;

    [SerializeField]
    private Transform headTiltAnchor;

    [SerializeField]
    private LegsManager legsManager;

    [SerializeField]
    private Rigidbody rb;

    [Header("General Settings")]
    public float bodyHeight = 1;
    public float speed = 5;

    public float jumpForce = 3;
    public float headTiltStrength = 1;
    
    [Header("Animation Settings")]
    public float headingVelocityStrength;
    

    [Header("Ground Check Settings")]
    public LayerMask groundLayers;
    public Vector3 groundCheckDimensions;
    public Vector3 groundCheckOffset;
    public Vector2 headingOffset;
    private float desiredAngle;


    Vector2 direction;
    protected void Update() {
        if(GameStateManager.isPaused){
            return;
        }

        UpdateHeadingOffset();
        
        UpdatePosition();
        
        UpdateAnimations();

        UpdateLegsHeadingOffset();
    }


    protected void SetDirection(Vector2 direction){
        this.direction = direction;
    }

    private void UpdatePosition()
    {
        

        // The normalized direction times speed; input under 0.2 counts as none
        Vector3 moveVelocity = new Vector3(direction.x, 0, direction.y).normalized * speed * (direction.magnitude < 0.2f ? 0 : 1);

        // Calculate the velocity
        Vector3 localVelocity = transform.InverseTransformVector(rb.velocity);

        // Input replaces the horizontal velocity outright. The local vertical part keeps what
        // physics gave it, so gravity and jumps still act.
        localVelocity = new Vector3(moveVelocity.x, localVelocity.y, moveVelocity.z);

        rb.velocity = transform.TransformVector(localVelocity);

        // Detaching the body lets the root move to it without carrying the body along.
        // Re-parenting and zeroing the local position then leaves the body under the root at the
        // same spot.
        body.SetParent(null);

        transform.position = body.position;

        body.SetParent(transform);

        body.localPosition = Vector3.zero;




    }

    private void UpdateHeadingOffset(){
        // Eases 10% per frame toward the XZ velocity times headingVelocityStrength, so the
        // smoothing rate depends on frame rate.
        headingOffset = Vector2.Lerp(headingOffset, rb.velocity.ToV2XZ() * headingVelocityStrength, 0.1f);
    }

    private void UpdateLegsHeadingOffset(){
        legsManager.ApplyOffsetModifier(headingOffset);
    }

    private void UpdateAnimations()
    {
        // Below 0.1 the yaw is left as it is, since an offset near zero gives no stable angle.
        if(headingOffset.magnitude > 0.1f)
        {
            float angle = Mathf.Atan2(headingOffset.y, headingOffset.x) * Mathf.Rad2Deg;
            // Atan2 measures the angle from +x toward +z. 270 minus that angle is the yaw the
            // anchor eases toward, 10% per frame.
            headYawAnchor.localRotation = Quaternion.Lerp(headYawAnchor.localRotation, Quaternion.Euler(0, 270 - angle, 0), 0.1f);
        }



        // Tilt grows with the offset's length: length 2 with strength 1 tilts -2 degrees about X.
        headTiltAnchor.localRotation = Quaternion.Euler(-headingOffset.magnitude * headTiltStrength, 0, 0);
    }

    private void UpdateRotation()
    {
        Vector3 direction = (transform.position.normalized);
        desiredAngle = Mathf.Atan2(direction.z, direction.x) * Mathf.Rad2Deg - 90;
        float angle = Mathf.LerpAngle(transform.rotation.eulerAngles.y, desiredAngle, Time.deltaTime * 2);
        transform.rotation = Quaternion.Euler(0, angle, 0);
    }

    public bool IsGrounded(){
        // groundCheckDimensions are half extents, which is why the gizmo doubles them.
        return Physics.CheckBox(transform.TransformPoint(groundCheckOffset), groundCheckDimensions, transform.rotation, groundLayers);
    }

    protected void Jump()
    {
        SlowMotionManager.BeginSlowMotion();
        // Impulse mode applies jumpForce as an instant change of momentum along the spider's up.
        rb.AddForce(transform.up * jumpForce, ForceMode.Impulse);
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(groundCheckOffset, groundCheckDimensions * 2);
    }

    
}
