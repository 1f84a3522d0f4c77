/*
 * Plays audioClip once at Start when PlayOnStart is set, through WorldAudioManager with
 * sourceType, using overrideMixer when one is assigned.
 */
using UnityEngine;

internal partial class SimpleAudioSource : MonoBehaviour
{
        public void Start()
        {
            if (PlayOnStart)
            {
                if (overrideMixer != null)
                {
                    SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(audioClip, overrideMixer, sourceType, transform);
                }
                else
                {
                    // Without a mixer, only the current position is passed, with a null transform.
                    SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(audioClip, sourceType, transform.position, null);
                }
            }
        }
}
