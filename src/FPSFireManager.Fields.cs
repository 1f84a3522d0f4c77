using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class FPSFireManager
{
	public System.Collections.Generic.List<FPSFireManager.ImpactInfo> ImpactElemets;
}
