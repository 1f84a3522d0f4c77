// Stand-in for the legacy UnityEngine.ParticleEmitter and ParticleAnimator (engine): emit settings and the count of emitted particles are kept; nothing is drawn.
using System;

namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public int particleCount { get; private set; }

		public void Emit() { Emit((int)Math.Round((minEmission + maxEmission) * 0.5f)); }
		public void Emit(int count) { particleCount += Math.Max(0, count); }
		public void ClearParticles() { particleCount = 0; }
	}

	public class ParticleAnimator : Component
	{
		Color[] m_colors = { new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 1f) };

		public Color[] colorAnimation { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
		public float sizeGrow { get; set; }
	}
}
