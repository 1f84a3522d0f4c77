using UnityEngine;

public partial class FPSParticleSystemScaler
{
	public float particlesScale;
	/// <summary>
	/// Both scales have no initializer and start at 0.
	/// </summary>
	public float oldScale;
}
