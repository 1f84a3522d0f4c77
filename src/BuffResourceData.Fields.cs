using System;
using UnityEngine;

public partial class BuffResourceData
{
	public GameObject Pickup;
	public GameObject OnAppliedSound;
	public GameObject OnRemovedSound;
}
