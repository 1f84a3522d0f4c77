using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.mediation.impl;

public partial class WeaponTreeHighLevelMediator
{
	public Vector3 elementCenter;
	public Vector3 elementSize;
	/// <summary>
	/// Each tier key holds a list, so one tier can carry several nodes.
	/// </summary>
	public Dictionary<int, List<WeaponTreeHighLevelNode>> NodesByTier;
	[Inject]
	public WeaponTreeHighLevel view { get; set; }
	/// <summary>
	/// Injection matches by type, so a property name that differs from its type name still
	/// resolves.
	/// </summary>
	[Inject]
	public WeaponTreeHighLevelDataUpdatedSignal WeaponTreeDataUpdatedSignal { get; set; }
	[Inject]
	public WeaponTreeRequestHighLevelDataSignal WeaponTreeRequestDataSignal { get; set; }
	[Inject]
	public WeaponPurchasedSignal WeaponPurchasedSignal { get; set; }
	[Inject]
	public WeaponNodeResearchedSignal WeaponNodeResearchedSignal { get; set; }
	[Inject]
	public BuyWeaponSignal BuyWeaponSignal { get; set; }
	[Inject]
	public ResearchWeaponNodeSignal ResearchWeaponNodeSignal { get; set; }
	[Inject]
	public WeaponTreeModel WeaponTreeModel { get; set; }
	/// <summary>
	/// A private const, not editable in the inspector.
	/// </summary>
	private const float MARGIN = 10f;
}
