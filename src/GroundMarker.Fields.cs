using UnityEngine;

public partial class GroundMarker
{
	public float YOffset;
}
