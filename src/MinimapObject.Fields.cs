using UnityEngine;

public partial class MinimapObject
{
	public bool isAddedToMinimap;
	public IMinimapController minimapController;

	public MinimapObject()
	{
		// This is MinimapManager.MinimapTarget, a different type from Minimap.MinimapTarget.
		MinimapTarget = new MinimapManager.MinimapTarget();
	}
}
