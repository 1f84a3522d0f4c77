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
        /// Extends the particle duration cumulatively: each call adds to the previous value instead
        /// of resetting it.
        /// </summary>
        public void PlayFeedback(float duration)
        {
            if (feedbackParticleSystem != null)
            {
                ParticleSystem.MainModule main = feedbackParticleSystem.main;
                main.duration += duration;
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
