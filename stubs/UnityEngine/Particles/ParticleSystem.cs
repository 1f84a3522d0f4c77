// Stand-in for UnityEngine.ParticleSystem (engine): play state, module settings and the emitted particles are kept; particles do not move or age by themselves; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
	public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
	public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Circle = 10, Edge = 12 }
	public enum ParticleSystemShapeMultiModeValue { Random = 0, Loop = 1, PingPong = 2, BurstSpread = 3 }
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

	public class ParticleSystem : Component
	{
		bool m_playing;
		Particle[] m_particles = new Particle[0];
		float m_duration = 5f, m_startLifetime = 5f;
		MinMaxCurve m_startSize = 1f;
		Color m_startColor = new Color(1f, 1f, 1f, 1f);
		int m_maxParticles = 1000;
		bool m_loop = true, m_emission = true, m_shape = true, m_colorOverLifetime, m_sizeOverLifetime;
		MinMaxCurve m_rateOverTime = 10f, m_size = 1f;
		float m_sizeMultiplier = 1f, m_radius = 1f;
		ParticleSystemShapeType m_shapeType = ParticleSystemShapeType.Cone;
		ParticleSystemShapeMultiModeValue m_radiusMode;
		MinMaxGradient m_color;

		public struct MinMaxCurve
		{
			public ParticleSystemCurveMode mode { get; set; }
			public float constant { get; set; }
			public AnimationCurve curve { get; set; }
			public float curveMultiplier { get; set; }
			public MinMaxCurve(float constant) : this() { this.constant = constant; curveMultiplier = 1f; }
			public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; this.curve = curve; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public ParticleSystemGradientMode mode { get; set; }
			public Color color { get; set; }
			public Gradient gradient { get; set; }
			public MinMaxGradient(Color color) : this() { this.color = color; }
			public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; this.gradient = gradient; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
			public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float remainingLifetime { get; set; }
			public float startLifetime { get; set; }
			public float rotation { get; set; }
			public float angularVelocity { get; set; }
			public float startSize { get; set; }
			public Color color { get; set; }
		}

		public struct EmitParams
		{
			internal bool m_hasRotation, m_hasAngularVelocity;
			float m_rotation, m_angularVelocity;
			public float rotation { get { return m_rotation; } set { m_rotation = value; m_hasRotation = true; } }
			public float angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; m_hasAngularVelocity = true; } }
		}

		public struct MainModule
		{
			internal ParticleSystem m_ps;
			public float duration { get { return m_ps.m_duration; } set { m_ps.m_duration = value; } }
			public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
			public MinMaxCurve startSize { get { return m_ps.m_startSize; } set { m_ps.m_startSize = value; } }
			public int maxParticles { get { return m_ps.m_maxParticles; } set { m_ps.m_maxParticles = value; } }
		}

		public struct EmissionModule
		{
			internal ParticleSystem m_ps;
			public bool enabled { get { return m_ps.m_emission; } set { m_ps.m_emission = value; } }
			public MinMaxCurve rateOverTime { get { return m_ps.m_rateOverTime; } set { m_ps.m_rateOverTime = value; } }
		}

		public struct ShapeModule
		{
			internal ParticleSystem m_ps;
			public bool enabled { get { return m_ps.m_shape; } set { m_ps.m_shape = value; } }
			public float radius { get { return m_ps.m_radius; } set { m_ps.m_radius = value; } }
			public ParticleSystemShapeType shapeType { get { return m_ps.m_shapeType; } set { m_ps.m_shapeType = value; } }
			public ParticleSystemShapeMultiModeValue radiusMode { get { return m_ps.m_radiusMode; } set { m_ps.m_radiusMode = value; } }
		}

		public struct ColorOverLifetimeModule
		{
			internal ParticleSystem m_ps;
			public bool enabled { get { return m_ps.m_colorOverLifetime; } set { m_ps.m_colorOverLifetime = value; } }
			public MinMaxGradient color
			{
				get
				{
					if (m_ps.m_color.gradient == null) m_ps.m_color = new MinMaxGradient(new Gradient());
					return m_ps.m_color;
				}
				set { m_ps.m_color = value; }
			}
		}

		public struct SizeOverLifetimeModule
		{
			internal ParticleSystem m_ps;
			public bool enabled { get { return m_ps.m_sizeOverLifetime; } set { m_ps.m_sizeOverLifetime = value; } }
			public MinMaxCurve size { get { return m_ps.m_size; } set { m_ps.m_size = value; } }
			public float sizeMultiplier { get { return m_ps.m_sizeMultiplier; } set { m_ps.m_sizeMultiplier = value; } }
		}

		public MainModule main { get { return new MainModule { m_ps = this }; } }
		public EmissionModule emission { get { return new EmissionModule { m_ps = this }; } }
		public ShapeModule shape { get { return new ShapeModule { m_ps = this }; } }
		public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule { m_ps = this }; } }
		public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule { m_ps = this }; } }

		public bool enableEmission { get { return m_emission; } set { m_emission = value; } }
		/// <summary>
		/// Stays true until Stop, even with loop off; Unity clears it once a non-looping system has
		/// finished.
		/// </summary>
		public bool isPlaying { get { return m_playing; } }
		public int particleCount { get { return m_particles.Length; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
		public void Play() { Play(true); }
		/// <summary>
		/// Only sets the flag: nothing is emitted over time, unlike Unity, which emits at
		/// rateOverTime while playing.
		/// </summary>
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_playing = false; }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(withChildren); if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) Clear(withChildren); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_particles = new Particle[0]; }

		public void Emit(int count) { Emit(new EmitParams(), count); }
		public void Emit(EmitParams emitParams, int count)
		{
			List<Particle> list = new List<Particle>(m_particles);
			// Each particle starts at the transform's position with zero velocity and startSize's
			// constant; Unity places it by the shape module, gives it the start speed and samples
			// startSize by its mode.
			for (int i = 0; i < count && list.Count < m_maxParticles; i++)
				list.Add(new Particle
				{
					position = transform.position,
					remainingLifetime = m_startLifetime,
					startLifetime = m_startLifetime,
					startSize = m_startSize.constant,
					color = m_startColor,
					rotation = emitParams.m_hasRotation ? emitParams.rotation : 0f,
					angularVelocity = emitParams.m_hasAngularVelocity ? emitParams.angularVelocity : 0f
				});
			m_particles = list.ToArray();
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, m_particles.Length);
			Array.Copy(m_particles, particles, n);
			return n;
		}
		// Particles whose remaining lifetime is used up are removed.
		public void SetParticles(Particle[] particles, int size)
		{
			List<Particle> list = new List<Particle>();
			for (int i = 0; i < size && i < particles.Length; i++)
				if (particles[i].remainingLifetime > 0f) list.Add(particles[i]);
			m_particles = list.ToArray();
		}
	}
}
