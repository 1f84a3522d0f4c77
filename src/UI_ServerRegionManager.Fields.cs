using UnityEngine;
using Twitch;

public partial class UI_ServerRegionManager
{
	/// <summary>
	/// Static, so one slot is shared across the process, and it is null until assigned.
	/// </summary>
	public static UI_ServerRegionManager _Instance;
	public UIPanelAlpha mainGroup;
	public UITextField regionText;
}
