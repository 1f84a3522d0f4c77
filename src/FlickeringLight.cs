/*
 * Drives a Light's intensity from a random animation curve. ResampleKeys spreads keyframes evenly
 * over 0 to 1, each with a random value between randMin and randMax. The Start coroutine replays
 * that curve every cycleDuration seconds, scaled by flickrIntensity and offset by startVal.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Flickers any light randomly in a given range. Works great for gas stoves, torches and flames!
/// </summary>
[AddComponentMenu("Utilities/Flickering Light")]
public partial class FlickeringLight : MonoBehaviour
{
    IEnumerator Start()
    {
        ResampleKeys();

        while (Application.isPlaying)
        {
            float t = 0f;
            float cycleInv = 1f / cycleDuration;

            while (t < 1f)
            {
                GetComponent<Light>().intensity = startVal + curve.Evaluate(t) * flickrIntensity;
                yield return null;
                t += Time.deltaTime * cycleInv;
            }
        }
    }

	public void ResampleKeys(float _startVal, float _randMin, float _randMax, float _intensity)
	{
		startVal = _startVal;
		flickrIntensity = _intensity;
		randMin = _randMin;
		randMax = _randMax;
		
		ResampleKeys();
	}

	public void ResampleKeys()
	{
        keysCount = Mathf.Max(keysCount, 2);
		Keyframe[] keyFrames = new Keyframe[keysCount];
		float i = 1.0f / (keysCount - 1);

		for (int k = 0; k < keysCount; ++k)
		{
			keyFrames[k] = new Keyframe(k * i, Random.Range(randMin, randMax));
		}

		float firstValue = keyFrames[0].value;
		float lastValue = keyFrames[keyFrames.Length - 1].value;
		float middle = (firstValue + lastValue) * 0.5f;

		// Both ends take the mean of the first and last samples so each repeat joins without a
		// jump. For example, ends of 0.2 and 0.6 both become 0.4.
		keyFrames[0].value = middle;
		keyFrames[keyFrames.Length - 1].value = middle;

        curve = new AnimationCurve(keyFrames);	
	}	
}
