using System;
using System.Collections.Generic;

[Serializable]
public class WeaponModDefinition : MarketplaceItemDefinition
{
	public string WeaponId { get; set; }
	public WeaponModCategory ModCategory { get; set; }
	public string Bundle { get; set; }
	/// <summary>
	/// Plain properties; Unity's inspector does not show auto-properties.
	/// </summary>
	public bool IncludeWithWeapon { get; set; }
	public bool ShowUnowned { get; set; }
	public List<Augment> Augments { get; set; }

	public WeaponModDefinition()
	{
		// Starts as an empty list, so WeaponCalculator can enumerate it without a null check when
		// nothing else assigns it.
		Augments = new List<Augment>();
	}
}
