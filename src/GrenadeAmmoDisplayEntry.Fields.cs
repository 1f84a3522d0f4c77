using UnityEngine;
using IxroNix;

public partial class GrenadeAmmoDisplayEntry
{
	/// <summary>
	/// Both Image references are null until assigned.
	/// </summary>
	public UnityEngine.UI.Image icon;
	public UnityEngine.UI.Image line;
}
