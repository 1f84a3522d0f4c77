using UnityEngine;

public partial class MinimapObject
{
	public bool isAddedToMinimap;
	public IMinimapController minimapController;
}
