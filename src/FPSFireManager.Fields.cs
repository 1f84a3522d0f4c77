using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class FPSFireManager
{
	/// <summary>
	/// Each entry pairs a material type with an effect, and duplicate material types are not
	/// prevented here.
	/// </summary>
	public System.Collections.Generic.List<FPSFireManager.ImpactInfo> ImpactElemets;
	public float BulletDistance;
	public GameObject ImpactEffect;

	public partial class ImpactInfo
	{
		public MaterialType.MaterialTypeEnum MaterialType;
		public GameObject ImpactEffect;
	}
}
