using System;
using System.Collections.Generic;

[Serializable]
public class CrateDefinition : MarketplaceItemDefinition
{
	public int Level { get; set; }
	public int SortIndex { get; set; }
	public bool IsPurchasable { get; set; }
	public int Coins { get; set; }
	public List<string> Items { get; set; }

	/// <summary>
	/// Items starts as an empty list, so callers can add to it without a null check. Only assigning
	/// null through the setter undoes that.
	/// </summary>
	public CrateDefinition()
	{
		Items = new List<string>();
	}
}
