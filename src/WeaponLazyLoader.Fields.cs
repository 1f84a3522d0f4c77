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
	public List<KeyValuePair<WeaponModCategory, string>> modBundleNames;
	public List<KeyValuePair<WeaponModCategory, GameObject>> modPrefabs;
	public GameObject proxyInstance; // also: Object=2
	public WeaponFx weaponFx;
}
