// Stand-in for UnityEngine's audio components (engine): sources keep their settings and play state; a clip plays for its length (in unscaled time, scaled by pitch) unless it loops; nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public enum AudioSourceCurveType { CustomRolloff = 0, SpatialBlend = 1, ReverbZoneMix = 2, Spread = 3 }

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioBehaviour : Behaviour
	{
	}

	public class AudioListener : AudioBehaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
		public float lowpassResonanceQ { get; set; } = 1f;
		public AnimationCurve customCutoffCurve { get; set; }
	}

	public class AudioSource : AudioBehaviour
	{
		Dictionary<AudioSourceCurveType, AnimationCurve> m_curves;
		bool m_playing, m_paused;
		float m_start, m_pausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		float Elapsed() { return (m_paused ? m_pausedAt : Time.unscaledTime) - m_start; }

		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_paused || clip == null) return false;
				if (!loop && Elapsed() * Math.Abs(pitch) >= clip.length) m_playing = false;
				return m_playing;
			}
		}

		public void Play()
		{
			m_playing = clip != null;
			m_paused = false;
			m_start = Time.unscaledTime;
		}
		public void Stop() { m_playing = false; m_paused = false; }
		public void Pause()
		{
			if (!m_playing || m_paused) return;
			m_paused = true;
			m_pausedAt = Time.unscaledTime;
		}
		public void UnPause()
		{
			if (!m_paused) return;
			m_start += Time.unscaledTime - m_pausedAt;
			m_paused = false;
		}
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public AnimationCurve GetCustomCurve(AudioSourceCurveType type)
		{
			AnimationCurve c;
			return m_curves != null && m_curves.TryGetValue(type, out c) ? c : new AnimationCurve();
		}
		public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
		{
			m_curves = m_curves == null ? new Dictionary<AudioSourceCurveType, AnimationCurve>() : new Dictionary<AudioSourceCurveType, AnimationCurve>(m_curves);
			m_curves[type] = curve;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.Play();
			Destroy(go, clip != null ? clip.length : 0f);
		}
	}
}
