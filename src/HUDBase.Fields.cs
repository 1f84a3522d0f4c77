using System;
using UnityEngine;

public partial class HUDBase
{
	public GameObject hudInstance; // also: Object=2
	public bool isActive;
	public GameObject hudAsset;

	protected virtual bool GetIsActive()
	{
		return enabled;
	}
}
