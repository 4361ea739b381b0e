/*
 * Replays the inherited effects by itself 0.05 seconds after Start.
 */
using System.Collections;
using UnityEngine;

public class PlayTweenEffectDelay : PlayTweenEffect
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.05f);
        Resume();
    }
}
