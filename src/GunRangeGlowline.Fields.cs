using UnityEngine;

public partial class GunRangeGlowline
{
	/// <summary>
	/// Stored as an int, unlike the float CurrentDissolve below.
	/// </summary>
	public int DissolveTarget;
	public Material dissolvingMaterial;
	public float CurrentDissolve;
}
