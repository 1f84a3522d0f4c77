/*
 * Asset type whose MainAssetName names a bundle's main asset; AssetManagerUnbundle.Start reads it.
 */
using UnityEngine;

public class StringHolder : ScriptableObject
{
	public string MainAssetName;
}
