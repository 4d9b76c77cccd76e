/*
 * Grants steps to legs one at a time. A coroutine walks the list and lets each leg that wants to
 * step do so. It waits that leg's animation duration before the next grant, so granted legs lift
 * in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LegsManager : MonoBehaviour
{
    public List<Leg> legs = new List<Leg>();
    void Start()
    {
        StartCoroutine(AnimateLegs());
    }

    public void CalculateAnimationDurations(float speed){
        for(int i = 0; i < legs.Count; i++){
            // Faster movement gives shorter steps: threshold 0.3 at speed 5 gives 0.06 s. Results
            // are capped at 0.3 s, which also catches speed 0.
            legs[i].stepAnimationDuration = Mathf.Clamp(legs[i].stepDistanceThreshold / speed, 0, 0.3f);
        }
    }

    public void ApplyOffsetModifier(Vector2 headingOffset){
        for(int i = 0; i < legs.Count; i++){
            legs[i].stepOffsetModifier = headingOffset;
        }
    }

    

    private IEnumerator AnimateLegs(){
        for(int i = 0; i < legs.Count; i++){
            if(legs[i].stepDesire){
                
                
                legs[i].canStep = true;

                yield return new WaitForSeconds(legs[i].stepAnimationDuration);
                
            }
            
        }

        yield return new WaitForSeconds(0.01f);

        // Starts a fresh copy of itself after a 0.01 s gap instead of looping.
        StartCoroutine(AnimateLegs());
    }
}
