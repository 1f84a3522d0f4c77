// Stand-in for UnityEngine.AnimationCurve (engine): keys sorted by time, evaluated as cubic Hermite segments
// (clamped before the first and after the last key).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				Sort();
			}
		}
		public int length { get { return m_Keys.Count; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }

		void Sort()
		{
			Keyframe[] a = m_Keys.ToArray();
			float[] t = new float[a.Length];
			for (int i = 0; i < a.Length; i++) t[i] = a[i].time;
			int[] idx = new int[a.Length];
			for (int i = 0; i < idx.Length; i++) idx[i] = i;
			Array.Sort(idx, (p, q) => t[p] != t[q] ? t[p].CompareTo(t[q]) : p.CompareTo(q));
			m_Keys.Clear();
			foreach (int i in idx) m_Keys.Add(a[i]);
		}

		public int AddKey(Keyframe key)
		{
			for (int i = 0; i < m_Keys.Count; i++) if (m_Keys[i].time == key.time) return -1;
			int at = 0;
			while (at < m_Keys.Count && m_Keys[at].time < key.time) at++;
			m_Keys.Insert(at, key);
			return at;
		}
		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public void RemoveKey(int index) { m_Keys.RemoveAt(index); }
		public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); return AddKey(key); }

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			// This stub always clamps outside the keys. Unity can also loop or ping-pong there
			// through preWrapMode and postWrapMode.
			if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 0;
			while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
			Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t, h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
		}
	}
}
