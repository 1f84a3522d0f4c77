using UnityEngine;

public partial class QualityDependentObject
{
	public int enabledAtQualityLevel;
}
