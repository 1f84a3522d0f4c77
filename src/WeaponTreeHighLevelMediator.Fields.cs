using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.mediation.impl;

public partial class WeaponTreeHighLevelMediator
{
	public Vector3 elementCenter;
	public Vector3 elementSize; // also: float=1
	public Dictionary<int, List<WeaponTreeHighLevelNode>> NodesByTier;
	[Inject]
	public WeaponTreeHighLevel view { get; set; }
}
