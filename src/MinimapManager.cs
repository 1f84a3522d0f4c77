// The game names the minimap component both MinimapManager and Minimap: one class, Minimap.
global using MinimapManager = Minimap;

using UnityEngine;

public partial class Minimap
{
	// The minimap the session UI created, or one made from Prefabs/Minimap when there is none.
	public static Minimap Instance
	{
		get { return PrefabSingletonBehaviour<Minimap>.Instance; }
	}
}
