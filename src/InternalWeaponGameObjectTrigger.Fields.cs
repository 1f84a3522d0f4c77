using UnityEngine;
using System;
using System.Collections.Generic;

public partial class InternalWeaponGameObjectTrigger
{
	/// <summary>
	/// Created empty, so it can be iterated before any object is added.
	/// </summary>
	public List<GameObject> GameObjectsToAffect = new List<GameObject>();
}
