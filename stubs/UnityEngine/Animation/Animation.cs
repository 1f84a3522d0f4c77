// Stand-in for UnityEngine.Animation, AnimationState and AnimationClip (legacy animation, engine): states keep time, speed, weight and wrap mode; time runs with Time.time while a state is enabled, and a Once clip stops at its end; no pose is computed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	public class AnimationClip : Object
	{
		public float length { get; internal set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	public class AnimationState
	{
		internal Animation m_animation;
		internal float m_length;
		float m_time, m_stamp, m_speed = 1f;
		bool m_enabled;
		List<Transform> m_mixing = new List<Transform>();

		internal AnimationState(Animation animation, AnimationClip clip, string name, float length)
		{
			m_animation = animation;
			this.clip = clip;
			this.name = name;
			m_length = length;
		}
		internal AnimationState Copy(Animation owner)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.m_animation = owner;
			s.m_mixing = new List<Transform>(m_mixing);
			return s;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float length { get { return m_length; } }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }

		internal WrapMode EffectiveWrap()
		{
			WrapMode w = wrapMode;
			if (w == WrapMode.Default && m_animation != null) w = m_animation.wrapMode;
			if (w == WrapMode.Default && clip != null) w = clip.wrapMode;
			return w == WrapMode.Default ? WrapMode.Once : w;
		}

		// Brings the time up to now; a Once state that reached its end stops and rewinds.
		void Sync()
		{
			float now = Time.time;
			if (m_enabled)
			{
				m_time += (now - m_stamp) * m_speed;
				if (EffectiveWrap() == WrapMode.Once && (m_speed >= 0f ? m_time >= m_length : m_time <= 0f))
				{
					m_enabled = false;
					m_time = 0f;
				}
			}
			m_stamp = now;
		}

		public bool enabled { get { Sync(); return m_enabled; } set { Sync(); m_enabled = value; } }
		public float time { get { Sync(); return m_time; } set { Sync(); m_time = value; } }
		public float speed { get { return m_speed; } set { Sync(); m_speed = value; } }
		public float normalizedTime { get { return m_length > 0f ? time / m_length : 0f; } set { time = value * m_length; } }

		public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
		/// <summary>
		/// recursive is ignored here, while Unity also adds the children of mix when it is true.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive) { if (!m_mixing.Contains(mix)) m_mixing.Add(mix); }
		public void RemoveMixingTransform(Transform mix) { m_mixing.Remove(mix); }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip[] m_Animations;
		List<AnimationState> m_states;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }

		// The states belong to this component; a copied component (Instantiate) copies them on first use.
		List<AnimationState> States()
		{
			if (m_states == null)
			{
				m_states = new List<AnimationState>();
				if (clip != null) m_states.Add(new AnimationState(this, clip, clip.name, clip.length));
				if (m_Animations != null)
					foreach (AnimationClip c in m_Animations)
						if (c != null && Find(c.name) == null) m_states.Add(new AnimationState(this, c, c.name, c.length));
			}
			else if (m_states.Count > 0 && m_states[0].m_animation != this)
				m_states = m_states.ConvertAll(s => s.Copy(this));
			return m_states;
		}
		AnimationState Find(string name) { return m_states.Find(s => s.name == name); }

		public AnimationState this[string name] { get { return States().Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }
		public int GetClipCount() { return States().Count; }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		public void AddClip(AnimationClip clip, string newName) { Add(new AnimationState(this, clip, newName, clip.length)); }
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName, firstFrame, lastFrame, false); }
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
		{
			Add(new AnimationState(this, clip, newName, Math.Max(0, lastFrame - firstFrame) / clip.frameRate));
		}
		void Add(AnimationState state)
		{
			List<AnimationState> states = States();
			states.RemoveAll(s => s.name == state.name);
			states.Add(state);
		}
		public void RemoveClip(AnimationClip clip) { States().RemoveAll(s => s.clip == clip); }
		public void RemoveClip(string clipName) { States().RemoveAll(s => s.name == clipName); }

		public bool isPlaying { get { return States().Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		void StopOthers(AnimationState keep, PlayMode mode)
		{
			foreach (AnimationState s in States())
				if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer)) { s.enabled = false; s.time = 0f; }
		}
		bool Start(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			StopOthers(s, mode);
			if (!s.enabled) { s.time = 0f; s.enabled = true; }
			s.weight = 1f;
			return true;
		}
		public bool Play() { return clip != null && Start(clip.name, PlayMode.StopSameLayer); }
		public bool Play(string animation) { return Start(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode) { return Start(animation, mode); }
		public void CrossFade(string animation) { Start(animation, PlayMode.StopSameLayer); }
		/// <summary>
		/// fadeLength is ignored: the state starts at full weight and other states stop at once,
		/// where Unity fades them over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Start(animation, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Start(animation, mode); }
		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		/// <summary>
		/// The weight is set at once here, while Unity fades it towards targetWeight over
		/// fadeLength.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			if (targetWeight > 0f && !s.enabled) { s.time = 0f; s.enabled = true; }
			s.weight = targetWeight;
		}
		public void Stop() { foreach (AnimationState s in States()) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in States()) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
	}
}
