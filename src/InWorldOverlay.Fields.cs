using UnityEngine;

public partial class InWorldOverlay
{
	public bool lockToEdges;
}
