using UnityEngine;
using System;
using System.Collections.Generic;

public partial class InternalWeaponParticleTrigger
{
	/// <summary>
	/// An array, unlike the list in the GameObject trigger; null until assigned.
	/// </summary>
	public GameObject[] EmittersToAffect;
}
