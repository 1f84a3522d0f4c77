/*
 * Puts a proxy mesh into a character preview's body-part slot straight away, then swaps in the
 * real part once its asset bundle has loaded. The slot is inferred from the bundle name.
 * BodyPartBundleIds records the latest bundle requested per slot, so a load that finishes after a
 * newer request for the same slot is dropped. Awake must run before LoadBodyPart because it caches
 * the preview.
 */
using System;
using Twitch;
using UnityEngine;

public partial class CharacterPreviewMeshLazyLoader : MonoBehaviour
{
	
	void Awake()
	{
		preview = GetComponent<CharacterPreview>();
	}
	
	public void LoadBodyPart(string bundleName)
	{
		BodyPartSlots slot = GetSlot(bundleName);
		// Recording the request before the asynchronous load lets OnLazyLoadComplete ignore stale
		// results: requesting "head-a" then "head-b" applies only "head-b", even if "head-a"
		// finishes last.
		BodyPartBundleIds[(int)slot] = bundleName;
		
		GameObject proxy = (GameObject) ResourceBundle.Load("Proxies/" + GetProxyName(slot));
		preview.SetBodyPart(slot, proxy);
		AssetManager.LoadBundleIntoMemory(bundleName, true, 1, null, OnLazyLoadComplete);
	}
	
	private void OnLazyLoadComplete(AssetReference assetReference)
	{
		if (preview == null)
		{
			// got destroyed
			assetReference.Destroy();
			return;
		}
		
		string bundleName = assetReference.BundleName;
		GameObject prefab = assetReference.Prefab;
		BodyPartSlots slot = GetSlot((bundleName));
		
		if (bundleName == BodyPartBundleIds[(int)slot])
		{
			preview.SetBodyPart(slot, prefab);
		}
		// The reference is released whether or not its prefab was applied.
		assetReference.Destroy();
	}
	
	private string GetProxyName(BodyPartSlots slot)
	{
		if (slot == BodyPartSlots.Head)
		{
			return "Proxy_Head";
		}
		
		if (slot == BodyPartSlots.Chest)
		{
			return "Proxy_Chest";
		}
		
		if (slot == BodyPartSlots.Arm)
		{
			return "Proxy_Arm";
		}
		
		if (slot == BodyPartSlots.Hand)
		{
			return "Proxy_Hand";
		}
		
		return "Proxy_Leg";
		
	}
	
	/// <summary>
	/// Substrings are tested in order head, chest, arm, hand, and any name matching none of them
	/// falls back to Leg; for example "forearm-x" contains "arm-" and maps to Arm.
	/// </summary>
	private BodyPartSlots GetSlot(string bundleName)
	{
		if (bundleName.Contains("head-"))
		{
			return BodyPartSlots.Head;
		}
		
		if (bundleName.Contains("chest-"))
		{
			return BodyPartSlots.Chest;
		}
		
		if (bundleName.Contains("arm-"))
		{
			return BodyPartSlots.Arm;
		}
		
		if (bundleName.Contains("hand-"))
		{
			return BodyPartSlots.Hand;
		}
		
		return BodyPartSlots.Leg;
		
	}
	
}
