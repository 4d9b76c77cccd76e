using UnityEngine;

/// <summary>
/// Keeps a planted step target. When the ground projection drifts past stepDistanceThreshold and
/// LegsManager grants canStep, it re-plants the target and swings the foot along an arc.
/// </summary>
public class Leg : MonoBehaviour
{
    public LegVisualizer visualizer;
    [Header("References")]
    public Transform foot;

    // Stepping
    public Vector3 footPosition;
    public LayerMask groundLayers;

    [Header("Info")]
    public bool canStep;
    public bool stepDesire;

    private Vector3 currentStepPosition;    // The current step position
    private Vector3 lastStepPosition;       // The last step position
    private float lastStepTime;             // The time since the last step animation started
    public Vector2 stepOffsetModifier;      // An offset caused by spider heading
    private float seed;                     // Random offset for staggered sin curves

    [Header("General Settings")]
    public float length = 2;

    [Header("Animations")]
    public float stepDistanceThreshold = 0.3f;  // Min distance between current foot pos and step destination
    public float stepAnimationDuration = 0.2f;  // How long will the step lift animation take
    public float stepHeight = 0.3f;             // How high the foot will lift during a step

    [Header("Ground Projection")]
    public float raycastOriginHeight = 1f;
    public float raycastOriginExtension = 1f;
    public float raycastLength = 1f;



    public Vector3 GetRaycastOrigin(){
        // Raised by raycastOriginHeight and pushed forward by raycastOriginExtension in leg space,
        // then shifted on world XZ by the heading offset.
        return transform.TransformPoint(new Vector3(0, raycastOriginHeight, raycastOriginExtension)) + stepOffsetModifier.ToV3XZ();
    }
    

    void Start()
    {
        // Initalize the random seed
        seed = Random.Range(0f, 100f);
        visualizer.Setup(length);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateStep();
    }

    private void UpdateStep()
    {
        Vector3 stepPosition = GetProjectedStepPosition();

        float stepMagnitude = Vector3.Distance(currentStepPosition, stepPosition);

        //  Identify that we want to take a step
        if (stepMagnitude > stepDistanceThreshold)
        {
            // Tells LegsManager this leg wants to step. It stays true until a step is taken or the
            // target comes back within the threshold.
            stepDesire = true;

            if (canStep)
            {
                // Apply the step position
                lastStepPosition = currentStepPosition;

                // The arc starts from the previous target, not from where the foot currently is.
                currentStepPosition = stepPosition;

                lastStepTime = Time.time;

                stepDesire = false;
                // canStep is consumed here, so each grant from LegsManager allows exactly one
                // step.
                canStep = false;

                
            }
            
        }
        else
        {
            // A grant that arrives once the step is no longer wanted is dropped.
            stepDesire = false;
            canStep = false;
        }

        // On ground the foot follows the step arc and holds at the target once progress reaches 1.
        // Otherwise it eases toward the target with a sway.
        if (CheckStep())
        {

            // share of the step animation that has passed, 0 to 1
            float stepProgress = Mathf.Clamp(Time.time - lastStepTime, 0, stepAnimationDuration) / stepAnimationDuration;

            foot.position = InterpolateStep(lastStepPosition, currentStepPosition, stepProgress);

        }
        else{
            // Moves 20% of the way each frame toward the target, offset along up by a sine between
            // -0.2 and 0.5.
            foot.position = Vector3.Lerp(foot.position, currentStepPosition + transform.up * Extensions.SinCurve(2, -0.2f, 0.5f, seed), 0.2f);
        }

    }

    private Vector3 InterpolateStep(Vector3 lastStep, Vector3 currentStep, float t) {
        // At t = 0.5 the foot is lifted by the full stepHeight. At t = 0 and t = 1 it is lifted by
        // none.
        return Vector3.Lerp(lastStep, currentStep, t) + transform.up * Extensions.BumpCurve(t) * stepHeight;
    }

    private Vector3 GetProjectedFootPosition()
    {
        return footPosition;
    }

    private RaycastHit ProjectStep()
    {
        // Projects the foot position onto the ground
        RaycastHit hit;

        // The first cast goes straight down from the origin. The fallback linecast from leg to
        // foot catches ground between them.
        Physics.Raycast(GetRaycastOrigin(), -transform.up, out hit, raycastLength, groundLayers);

        if (hit.collider != null)
            return hit;

        Physics.Linecast(transform.position, foot.position, out hit, groundLayers);

        if (hit.collider != null)
            return hit;

        // A default hit has point zero. Callers only read it after CheckStep reports a hit.
        return new RaycastHit();

    }

    /// <summary>
    /// Repeats ProjectStep's two casts and only reports whether either of them hit.
    /// </summary>
    private bool CheckStep()
    {
        RaycastHit hit;

        Physics.Raycast(GetRaycastOrigin(), -transform.up, out hit, raycastLength, groundLayers);

        if (hit.collider != null)
            return true;

        Physics.Linecast(transform.position, foot.position, out hit, groundLayers);

        if (hit.collider != null)
            return true;

        return false;
    }

    private Vector3 GetProjectedStepPosition()
    {
        RaycastHit step = ProjectStep();

        if (CheckStep())
        {
            return step.point;
        }

        

        // With no ground found, footPosition is treated as a point in leg space.
        return transform.TransformPoint(GetProjectedFootPosition());
    }


    // This method is called by the system to draw Gizmos in the scene view.
    private void OnDrawGizmos()
    {

        Gizmos.color = Color.blue;

        Gizmos.DrawWireSphere(GetProjectedStepPosition(), 0.05f);

        Gizmos.color = new Color(1, 0, 0);

        Gizmos.DrawLine(transform.position, GetRaycastOrigin());

        Gizmos.DrawLine(GetRaycastOrigin(), GetRaycastOrigin() - transform.up * raycastLength);

        
        // From here positions are in leg space, so foot.localPosition only lands right if foot is
        // a direct child.
        Gizmos.matrix = transform.localToWorldMatrix;



        Gizmos.DrawWireSphere(foot.localPosition, 0.05f);

        Gizmos.color = Color.cyan;

        Gizmos.DrawWireSphere(Vector3.zero, 0.05f);
        Gizmos.color = Color.yellow;

        Gizmos.DrawWireSphere(foot.localPosition, stepDistanceThreshold);
    }

}
