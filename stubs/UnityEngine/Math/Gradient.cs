// Stand-in for UnityEngine.Gradient, GradientColorKey and GradientAlphaKey (engine): color and alpha keys, evaluated by
// linear blending between keys.
using System;

namespace UnityEngine
{
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient
	{
		GradientColorKey[] m_Color = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] m_Alpha = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientColorKey[] colorKeys { get { return (GradientColorKey[])m_Color.Clone(); } set { m_Color = (GradientColorKey[])value.Clone(); System.Array.Sort(m_Color, (p, q) => p.time.CompareTo(q.time)); } }
		public GradientAlphaKey[] alphaKeys { get { return (GradientAlphaKey[])m_Alpha.Clone(); } set { m_Alpha = (GradientAlphaKey[])value.Clone(); System.Array.Sort(m_Alpha, (p, q) => p.time.CompareTo(q.time)); } }
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

		public Color Evaluate(float time)
		{
			Color c = Color.white;
			if (m_Color.Length > 0)
			{
				int i = 0;
				while (i < m_Color.Length - 1 && m_Color[i + 1].time <= time) i++;
				if (i == m_Color.Length - 1 || time <= m_Color[i].time) c = m_Color[i].color;
				else c = Color.Lerp(m_Color[i].color, m_Color[i + 1].color, (time - m_Color[i].time) / (m_Color[i + 1].time - m_Color[i].time));
			}
			float a = 1f;
			if (m_Alpha.Length > 0)
			{
				int i = 0;
				while (i < m_Alpha.Length - 1 && m_Alpha[i + 1].time <= time) i++;
				if (i == m_Alpha.Length - 1 || time <= m_Alpha[i].time) a = m_Alpha[i].alpha;
				else a = Mathf.Lerp(m_Alpha[i].alpha, m_Alpha[i + 1].alpha, (time - m_Alpha[i].time) / (m_Alpha[i + 1].time - m_Alpha[i].time));
			}
			c.a = a;
			return c;
		}
	}
}
