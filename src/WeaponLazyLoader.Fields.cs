using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.Shared;
using UnityEngine;

public partial class WeaponLazyLoader
{
	public string baseBundleName;
	public GameObject basePrefab;
	public bool isDestroyed;
	public bool IsLoading;
	/// <summary>
	/// Keyed by category, so at most one bundle name and one prefab per mod category.
	/// </summary>
	public Dictionary<WeaponModCategory, string> modBundleNames = new Dictionary<WeaponModCategory, string>();
	public Dictionary<WeaponModCategory, GameObject> modPrefabs = new Dictionary<WeaponModCategory, GameObject>();
	public GameObject proxyInstance;
	public WeaponFx weaponFx;
}
