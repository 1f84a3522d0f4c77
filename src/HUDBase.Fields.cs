using System;
using UnityEngine;

public partial class HUDBase
{
	public GameObject hudInstance;
	public bool isActive;
	public GameObject hudAsset;

	/// <summary>
	/// Returns enabled, not the isActive field. Subclasses may override this.
	/// </summary>
	protected virtual bool GetIsActive()
	{
		return enabled;
	}
}
