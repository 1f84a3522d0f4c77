using UnityEngine;

public partial class ParticleEmitterStopper
{
	/// <summary>
	/// No initialiser, so an unassigned value is 0 seconds.
	/// </summary>
	public float SecondsTillStop;
}
