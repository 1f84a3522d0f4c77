using System.Collections;
using UnityEngine;
using IxroNix;

public partial class SmokeGrenadeEffect
{
	public float EmitTime;
	public IxroNix.Easing.Mode GrowthEasing;
	public float GrowthTime;
	public float height;
	public bool isPlayingEffect;
	public float Lifetime;
	public ParticleSystem mainParticleSystem;
	public int Maxparticles;
	public float radius;
	public float ShrinkTime;
	public float SmokeDelay;
	public AudioClip smokeExplosioneffect;
	public float smokeSize;
	/// <summary>
	/// Keeps the started coroutine so that exact run can be passed to StopCoroutine.
	/// </summary>
	public Coroutine smokeRoutine;
}
