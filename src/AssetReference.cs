/*
 * Pairs a bundle name with its prefab as the handle each asset-ready listener receives, plus a
 * flag that Destroy sets once.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetReference
{
	private static List<AssetReference> remainingAssetReferences = new List<AssetReference> ();

	public AssetReference(string bundleName, GameObject prefab)
	{
		BundleName = bundleName;
		Prefab = prefab;
	}

	public string BundleName
	{
		get;
		private set;
	}

	public GameObject Prefab
	{
		get;
		private set;
	}

	public bool IsDestoryed
	{
		get;
		private set;
	}

	/// <summary>
	/// Only sets IsDestoryed; the prefab is left as it is.
	/// </summary>
	public void Destroy()
	{
		if(!IsDestoryed)
		{
			IsDestoryed = true;
		}
	}

	public override string ToString()
	{
		return "AssetReference: " + BundleName;
	}

	/// <summary>
	/// Logs every entry in remainingAssetReferences between banner lines.
	/// </summary>
	public static void PrintRemainingAssetReferences()
	{
		Debug.Log("========== Existing Asset References ==========");

		foreach(AssetReference reference in remainingAssetReferences)
		{
			Debug.Log("AssetReference: " + reference.ToString());
		}

		Debug.Log("========== End Existing Asset References ==========");
	}
}
