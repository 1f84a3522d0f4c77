using UnityEngine;
using System.Collections.Generic;

public partial class MaterialBuffEffect
{
	public bool hasLoadedMaterials;
	public List<Material> MaterialsToDestroy;
	public Material MaterialToUse;
	public Material[] modifiedMaterials;
}
