using System;
using System.Collections.Generic;

[Serializable]
public class WeaponNodeDefinition
{
	/// <summary>
	/// A short; ChildIds uses the same type to hold node Ids.
	/// </summary>
	public short Id { get; set; }
	public string WeaponId { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public WeaponNodeTypes NodeType { get; set; }
	/// <summary>
	/// Four separate cost fields; each is stored independently.
	/// </summary>
	public int CoinCost { get; set; }
	public int WXPCost { get; set; }
	public int GXPCost { get; set; }
	public int CreditCost { get; set; }
	public string IconImage { get; set; }
	public string LockedIconImage { get; set; }
	public List<short> ChildIds { get; set; }
	public List<string> UnlockedWeaponIds { get; set; }
	public List<string> UnlockedModIds { get; set; }
	/// <summary>
	/// A single string, not a list like the fields above.
	/// </summary>
	public string EnabledFxBones { get; set; }
	public List<Augment> Augments { get; set; }

	/// <summary>
	/// Example: WeaponId "AR" with Id 3 gives "AR_3"; a null WeaponId gives "_3".
	/// </summary>
	public string CompositeId
	{
		get { return WeaponId + "_" + Id; }
	}

	public WeaponNodeDefinition()
	{
		// Lists start empty rather than null when built through this constructor.
		ChildIds = new List<short>();
		UnlockedWeaponIds = new List<string>();
		UnlockedModIds = new List<string>();
		Augments = new List<Augment>();
	}
}
