/*
 * Pulses a sprite's alpha in a triangle wave, from a coroutine started on each enable that runs
 * while the object stays active.
 */
using UnityEngine;
using System.Collections;

public partial class ImageEffectPulse : UnityEngine.MonoBehaviour {
    void OnEnable() {
        StartCoroutine(Pulse());
    }

   IEnumerator Pulse() {
        var t = 0.0f;
        var state = true;
        while (gameObject.activeSelf) {
            t += Time.deltaTime;
            if (t >= timePerPulse) {
                state = !state;
                t = 0.0f;
            }
            // With timePerPulse 1 and t 0.25, alpha is 0.25 while rising and 0.75 while falling.
            uiSlicedSprite.alpha = Mathf.Clamp01(state ? t / timePerPulse : 1.0f - t / timePerPulse);
            yield return null;
        }
    }
}
