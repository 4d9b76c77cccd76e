using System.Collections;
using UnityEngine;

/// <summary>
/// On the camera, a child of the rig that TopDownCameraController moves, so the shake only offsets
/// the camera's local position.
/// </summary>
public class CameraEffects : MonoBehaviour
{
    public static CameraEffects instance;

    [SerializeField]
    private float shakeDuration = 0.2f;

    [SerializeField]
    private float shakeStrength = 0.3f;

    private Vector3 restPosition;

    private void Awake() {
        instance = this;
    }

    void Start()
    {
        // Taken once, so a kill during a shake does not move the rest position.
        restPosition = transform.localPosition;
    }

    public static void BeginKillEffect(){
        instance.StartCoroutine(instance.Shake());
    }

    private IEnumerator Shake(){
        float end = Time.time + shakeDuration;
        while (Time.time < end)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeStrength;
            yield return null;
        }
        transform.localPosition = restPosition;
    }
}
