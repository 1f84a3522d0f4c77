using UnityEngine;

public partial class GroundMarker
{
	public float YOffset;
	/// <summary>
	/// Created empty at construction, so iterating it never meets null unless the list is
	/// reassigned.
	/// </summary>
	public System.Collections.Generic.List<GameObject> MarkerPoles = new System.Collections.Generic.List<GameObject>();
}
