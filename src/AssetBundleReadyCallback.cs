using UnityEngine;

public delegate void AssetBundleReadyCallback(AssetBundle bundle);
