using UnityEngine;

public partial class HUDManager
{
	/// <summary>
	/// Null until assigned. It can hold any HUDBase subclass.
	/// </summary>
	public HUDBase[] huds;
}
