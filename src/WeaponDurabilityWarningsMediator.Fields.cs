using UnityEngine;

public partial class WeaponDurabilityWarningsMediator
{
	/// <summary>
	/// Set by injection, not by the inspector.
	/// </summary>
	[Inject]
	public UI_WeaponDurabilityWarnings view { get; set; }
}
