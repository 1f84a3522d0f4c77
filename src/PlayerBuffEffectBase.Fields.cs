using UnityEngine;

public partial class PlayerBuffEffectBase
{
	public bool ApplyToLocalPlayer;
	/// <summary>
	/// No initialiser, so an unassigned enum field holds the value 0.
	/// </summary>
	public BuffVisualEffects EffectCode;
	public PlayerBuffEffectManager manager;
}
