using UnityEngine;

public partial class WeaponDurabilityWarningsMediator
{
	[Inject]
	public Navigable view { get; set; }
}
