/*
 * Shows a weapon as a proxy mesh for its category while the base bundle and any mod bundles load,
 * then builds the real mesh. Init records one bundle per mod category and requests them together
 * with the base bundle. After each load, RebuildMesh waits until the base and every mod prefab are
 * present. It then removes proxy renderers, merges the base onto this object, attaches mods at
 * their bones, applies a skin's materials, combines the mod meshes and applies overrides.
 * GetNewWeaponInstanceGO adds this component with baseBundleName set, which Init needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.Shared;
using UnityEngine;

public partial class WeaponLazyLoader : MonoBehaviour
{
	private void Awake()
	{
		weaponFx = gameObject.GetComponent<WeaponFx>();
		
		// A WeaponFx with settings must be on this object; its weapon category chooses the proxy.
		string proxyName = GetProxyName(weaponFx.Settings.BaseDefinition.Category);
		proxyInstance = (GameObject)Instantiate(ResourceBundle.Load("Proxies/" + proxyName));
		proxyInstance.transform.position = transform.position;
		proxyInstance.transform.rotation = transform.rotation;
		proxyInstance.transform.localScale = transform.lossyScale;
		proxyInstance.transform.parent = transform;
		proxyInstance.name = "ProxyMesh";
	}
	
	void OnDestroy()
	{
		isDestroyed = true;
	}
	
	public void Init(List<string> modIds = null)
	{
		// With no mod ids, only the base bundle is requested.
		if (modIds != null)
		{
			foreach (string id in modIds)
			{
				WeaponModDefinition mod = weaponFx.Settings.BaseDefinition.Mods[id];
				if (!string.IsNullOrEmpty(mod.Bundle))
				{
					// One bundle per category: a later mod in the same category replaces the
					// earlier one. The null entry marks the mod as pending, so RebuildMesh waits
					// for it. Mods with no bundle are skipped.
					modBundleNames[mod.ModCategory] = mod.Bundle;
					modPrefabs[mod.ModCategory] = null;
				}
			}
			
			foreach (string value in modBundleNames.Values)
			{
				Load(value);
			}
		}
		
		// Completion order does not matter, because RebuildMesh checks that everything has
		// arrived.
		Load(baseBundleName);
	}
	
	void Load(string bundleId)
	{
		AssetManager.LoadBundleIntoMemory(bundleId, true, 1, null, OnLazyLoadComplete);
	}
	
	void OnLazyLoadComplete(AssetReference assetReference)
	{
		if (isDestroyed)
		{
			// already died before it finished loading
			assetReference.Destroy();
			return;
		}
		
		// Anything that is not the base bundle must be listed in modBundleNames, or GetCategory
		// throws.
		if (assetReference.BundleName == baseBundleName)
		{
			basePrefab = assetReference.Prefab;
		}
		else
		{
			WeaponModCategory category = GetCategory(assetReference.BundleName);
			modPrefabs[category] = assetReference.Prefab;
			
		}
		// RebuildMesh runs after each completion and returns early until every prefab is in.
		RebuildMesh();
		assetReference.Destroy();
	}
	
	void RebuildMesh()
	{
		// determine if we've loaded all the needed prefabs
		if (basePrefab == null)
		{
			return;
		}
		
		// A mod whose entry is still null has not loaded yet.
		int nullCount = modPrefabs.Values.Count(p => p == null);
		if (nullCount > 0)
		{
			return;
		}
		
		// instantiate the suppressor/muzzle/magazine if the weapon has one
		Dictionary<string, GameObject> modsByBoneId = new Dictionary<string, GameObject>();
		
		foreach (KeyValuePair<WeaponModCategory, GameObject> kvp in modPrefabs)
		{
			// Skins are left out of modsByBoneId; they are applied through materials further down.
			if (kvp.Key == WeaponModCategory.Skin)
			{
				continue;
			} // can't attach skins so skip them
			string boneName = WeaponFx.GetWeaponModAttachPointName(kvp.Key);
			// Entries are keyed by bone name, so two categories with the same attach point would
			// keep only the last one.
			modsByBoneId[boneName] = kvp.Value;
		}
		
		// destory proxy mesh (do this first so that there is only 1 renderer component..)
		if (proxyInstance != null)
		{
			DestroyImmediate(proxyInstance);
		}
		
		// Every remaining MeshRenderer under this object, inactive ones included, is removed with
		// its GameObject before the base is merged in.
		MeshRenderer[] proxies = GetComponentsInChildren<MeshRenderer>(true);
		foreach (Renderer proxy in proxies)
		{
			DestroyImmediate(proxy.gameObject);
		}
		
		// instantiate the base weapon (will be the combine parent)
		SkinnedMeshRenderer combinedMesh = CreateWeaponInstance();
		// If the base has no SkinnedMeshRenderer, mods are not attached, but IsLoading still
		// clears and MeshBuilt is still called.
		if (combinedMesh != null)
		{
			// The keys are copied to an array because the loop overwrites dictionary values, which
			// would break enumerating the dictionary itself.
			string[] keys = modsByBoneId.Keys.ToArray();
			for (int i = 0; i < keys.Length; i++)
			{
				GameObject go = Instantiate(modsByBoneId[keys[i]]);
				modsByBoneId[keys[i]] = go;
				Transform bone = GameObjectUtilities.FindChildRecursive(this.transform, keys[i], 10);
				
				go.transform.parent = bone;
				go.transform.localPosition = Vector3.zero;
				// Each mod sits at its bone's origin, with the combined mesh's local rotation.
				go.transform.localRotation = combinedMesh.transform.localRotation;
				
				
				// since we're combining the weaponbase with the mesh mods, move any barrelend attachment points to the weapon mesh if the mesh is present
				Transform barrelEnd = go.transform.FindChildRecursive("atmt_barrelend", 4);
				if (barrelEnd != null)
				{
					barrelEnd.parent = combinedMesh.transform;
				}
			}
			
			if (modPrefabs.ContainsKey(WeaponModCategory.Skin))
			{
				// A skin replaces the base's materials with its MaterialHolder list, so a skin
				// prefab must carry a MaterialHolder.
				combinedMesh.sharedMaterials = modPrefabs[WeaponModCategory.Skin].GetComponent<MaterialHolder>().Materials;
			}
			
			// This count includes the skin, so the combine also runs when only a skin is present
			// and modsByBoneId is empty.
			if (modPrefabs.Count > 0)
			{
				MeshUtilities.CombineMeshRenderers(modsByBoneId, combinedMesh, false);
			}
			
			if (modPrefabs.ContainsKey(WeaponModCategory.Skin))
			{
				WeaponBaseOverrides overrides =
					modPrefabs[WeaponModCategory.Skin].GetComponentInChildren<WeaponBaseOverrides>(true);
				if (overrides != null)
				{
					overrides.ApplyOverrides(weaponFx);
				}
			}
			
			// Each mod's overrides are applied once and then removed.
			foreach (GameObject go in modsByBoneId.Values)
			{
				WeaponBaseOverrides overrides = go.GetComponentInChildren<WeaponBaseOverrides>(true);
				if (overrides != null)
				{
					overrides.ApplyOverrides(weaponFx);
					DestroyImmediate(overrides);
				}
				
				// The mod's own renderers are stripped, so only the combined mesh draws.
				proxies = go.GetComponentsInChildren<MeshRenderer>(true);
				foreach (Renderer proxy in proxies)
				{
					DestroyImmediate(proxy);
				}
				
				SkinnedMeshRenderer[] skins = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
				foreach (SkinnedMeshRenderer skin in skins)
				{
					DestroyImmediate(skin);
				}
			}
		}
		
		IsLoading = false;
		weaponFx.MeshBuilt();
	}
	
	SkinnedMeshRenderer CreateWeaponInstance()
	{
		// Turns off shadows and matches this object's layer and world pose before MergeChildren
		// moves the content here. Returns the first SkinnedMeshRenderer found, or null.
		GameObject go = Instantiate(basePrefab);
		SkinnedMeshRenderer skin = go.GetComponentInChildren<SkinnedMeshRenderer>(true);
		
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
		foreach (var ren in renderers)
		{
			ren.castShadows = false;
			ren.receiveShadows = false;
			ren.gameObject.layer = gameObject.layer;
		}
		go.transform.position = gameObject.transform.position;
		go.transform.rotation = gameObject.transform.rotation;
		go.transform.localScale = gameObject.transform.lossyScale;
		
		GameObjectUtilities.MergeChildren(go, gameObject);
		Destroy(go);
		
		return skin;
	}
	
	public static GameObject GetWeaponBasePrefab(string weaponId)
	{
		GameObject basePrefab = (GameObject)ResourceBundle.Load("Prefabs/Server Objects/Weapons/" + weaponId);
		// Two checks: Unity's == treats a missing object as null, and the object cast catches a
		// plain null reference. On failure a fixed fallback weapon prefab is used and an error is
		// logged.
		if (basePrefab == null || (object)basePrefab == null)
		{
			basePrefab = (GameObject)ResourceBundle.Load("Prefabs/Server Objects/Weapons/weap-ar-arbiter");
			Debug.LogError("WeaponLazyLoader::GetWeaponGO() - Could not find prefab for weapon: " + weaponId +
				". Ensure it is in the Prefabs/Server Objects/Weapons/ folder!");
		}
		
		return basePrefab;
	}
	
	public static GameObject GetNewWeaponInstanceGO(string weaponId)
	{
		GameObject basePrefab = GetWeaponBasePrefab(weaponId);
		
		GameObject go = GameObject.Instantiate(basePrefab);
		// Removing "(Clone)" makes the instance name match the prefab name.
		go.name = go.name.Replace("(Clone)", string.Empty);
		
		WeaponLazyLoader loader = go.AddComponent<WeaponLazyLoader>();
		// weaponId must be present in WeaponsByID, even when the prefab fell back.
		WeaponDefinition def = GlobalGameData.Data.WeaponsByID[weaponId];
		loader.baseBundleName = def.BaseBundle;
		
		return go;
	}
	
	WeaponModCategory GetCategory(string id)
	{
		// This is a reverse lookup by bundle name; a name that is not listed throws.
		foreach (KeyValuePair<WeaponModCategory, string> kvp in modBundleNames)
		{
			if (kvp.Value == id)
			{
				return kvp.Key;
			}
		}
		
		throw new Exception("Could not find the mod category for " + id);
	}
	
	string GetProxyName(WeaponCategory cat)
	{
		// Any category not listed gets Proxy_Melee.
		switch (cat)
		{
			case WeaponCategory.AssaultRifle:
				return "Proxy_AR";
			case WeaponCategory.GRENADE:
				return "Proxy_Grenade";
			case WeaponCategory.Pistol:
				return "Proxy_Pistol";
			case WeaponCategory.Scattergun:
				return "Proxy_Shotgun";
			case WeaponCategory.Smg:
				return "Proxy_SMG";
			case WeaponCategory.Sniper:
				return "Proxy_Sniper";
			case WeaponCategory.HeavyMachineGun:
				return "Proxy_Heavy";
			default:
				return "Proxy_Melee";
		}
	}
}
