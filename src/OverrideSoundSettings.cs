/*
 * Replaces this object's AudioSource with a copy of the WorldAudioManager prefab for sourceType,
 * placed as a sibling with the same local transform and the original's clip, loop, play-on-awake
 * flag and name.
 */
using UnityEngine;

internal partial class OverrideSoundSettings : MonoBehaviour
{
        private void Awake()
        {
            var component = GetComponent<AudioSource>();
            if (component != null)
            {
                // The original is disabled even when no prefab exists for sourceType, in which
                // case nothing takes its place.
                component.enabled = false;
                AudioSource audioSourcePrefab = SingletonBehaviour<WorldAudioManager>.Instance.GetAudioSourcePrefab(sourceType);
                if (audioSourcePrefab != null)
                {
                    AudioSource audioSource = Instantiate(audioSourcePrefab);
                    // Parenting with worldPositionStays false lets the copied local values below
                    // match the original's placement exactly.
                    audioSource.transform.SetParent(transform.parent, false);
                    audioSource.transform.localPosition = transform.localPosition;
                    audioSource.transform.localScale = transform.localScale;
                    audioSource.transform.localRotation = transform.localRotation;
                    audioSource.clip = component.clip;
                    audioSource.loop = component.loop;
                    audioSource.playOnAwake = component.playOnAwake;
                    audioSource.name = component.name;
                    // Started here only when the original would have played on awake.
                    if (audioSource.playOnAwake)
                        audioSource.Play();
                }
            }
        }
}
