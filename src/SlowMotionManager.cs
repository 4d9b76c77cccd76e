/*
 * Sets the time scale to slowTimeScale, then back to 1 after slowMotionDuration. When calls
 * overlap, each sets 1 as it ends, so the earliest to end restores full speed while later ones
 * still wait.
 */
using System.Collections;
using UnityEngine;

public class SlowMotionManager : MonoBehaviour
{
    public static SlowMotionManager instance;

    [SerializeField]
    private float slowTimeScale = 0.2f;

    // Real seconds, so the slow time scale does not stretch it.
    [SerializeField]
    private float slowMotionDuration = 1f;

    private void Awake() {
        instance = this;
    }

    public static void BeginSlowMotion(){
        instance.StartCoroutine(instance.SlowMotion());
    }

    private IEnumerator SlowMotion(){
        Time.timeScale = slowTimeScale;
        yield return new WaitForSecondsRealtime(slowMotionDuration);
        Time.timeScale = 1f;
    }
}
