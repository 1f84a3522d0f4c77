using IxroNix;
using UnityEngine;

public partial class GrenadeAmmoDisplay
{
	public GameObject defaultObject;
	public GameObjectCollection<GrenadeAmmoDisplayEntry> entriesCollection;
	/// <summary>
	/// The cached counts start at 0 until first assigned.
	/// </summary>
	public int lastAmmoMag;
	public int lastAmmoMax;
}
