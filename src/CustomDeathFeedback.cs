/*
 * Replays an optional particle effect with a caller-given duration and plays an optional audio
 * clip through WorldAudioManager; ClipName only stores a string.
 */
using UnityEngine;

public partial class CustomDeathFeedback : MonoBehaviour
{
        public string ClipName
        {
            get
            {
                return clipName;
            }
            set
            {
                clipName = value;
            }
        }

        /// <summary>
        /// Sets the particle duration for this playback, replacing the previous value.
        /// </summary>
        public void PlayFeedback(float duration)
        {
            if (feedbackParticleSystem != null)
            {
                // Stopping and clearing first is needed because Unity does not accept a new main
                // duration while the system is playing, and it also drops particles left from an
                // earlier playback.
                feedbackParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                ParticleSystem.MainModule main = feedbackParticleSystem.main;
                main.duration = duration;
            }

            if (feedbackParticleSystem != null)
            {
                feedbackParticleSystem.Play();
            }

            if (feedbackAudioClip != null)
            {
                SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(feedbackAudioClip, WorldAudioManager.AudioSourceType.Default, transform);
            }
        }
}
