using UnityEngine;

public partial class GeneralIconTextAligner
{
	public Vector3 iconOffset; // also: float=1
}
