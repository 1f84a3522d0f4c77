/*
 * Pulls the main prefab out of a cached bundle. Start takes the bundle from the cache entry, reads
 * a StringHolder asset to learn the main asset's name and begins an asynchronous load of it.
 * IsDone reports when that load finishes or when there is nothing to load, and DispatchCallbacks
 * then reports final progress and passes Prefab to the request's listeners.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

internal class AssetManagerUnbundle : IUpdateQueueItem
{
    private const string MAIN_ASSET_NAME = "AssetNameHolder";
    private const string MAIN_ASSET_NAME_LEGACY = "MainAssetName";

    private WWW www;
    private AssetBundleRequest assetBundleRequest;
    private AssetBundle assetBundle;

    public AssetManagerUnbundle(string bundleName, AssetManagerCacheEntry entry, AssetRequestCallback assetRequestCallback)
    {
        BundleName = bundleName;
        CacheEntry = entry;
        Request = assetRequestCallback;
    }

    public string BundleName
    {
        get;
        private set;
    }

    public AssetRequestCallback Request
    {
        get;
        private set;
    }

    public AssetManagerCacheEntry CacheEntry
    {
        get;
        private set;
    }

    /// <summary>
    /// Returns null, after logging why, unless the request finished with a GameObject asset;
    /// DispatchCallbacks passes such a null on unchanged.
    /// </summary>
    public GameObject Prefab
    {
        get
        {
            if (assetBundleRequest == null)
            {
                return null;
            }

            if(!assetBundleRequest.isDone)
            {
                Debug.LogError("AssetManagerUnbundle::get_Prefab() - Attempt to fetch Prefab before AssetBundleRequest isDone for bundle: " + this.BundleName);
                return null;
            }

            if(assetBundleRequest.asset == null)
            {
                Debug.LogError("AssetManagerUnbundle::get_Prefab() - AssetBundleRequest.asset is null for " + this.BundleName);
                return null;
            }

            if(!(assetBundleRequest.asset is GameObject))
            {
                Debug.LogError("AssetManagerUnbundle::get_Prefab() - AssetBundleRequest.asset is not a gameobject for " + this.BundleName + Environment.NewLine +
                                "Actual Type: " + assetBundleRequest.asset.GetType() + Environment.NewLine +
                                "ToString(): " + assetBundleRequest.asset.ToString());                
                return null;
            }


            GameObject result = (GameObject)assetBundleRequest.asset;
            return result;
        }
    }

    public override void Start()
    {
        // An existing request means Start already ran, so a second call does not reload.
        if(assetBundleRequest != null)
        {
            return;
        }

        Request.DispatchUnbundleProgress(0.0f);

        bool hasAB;
        bool hasChecked = CacheEntry.HasAssetBundle();
        hasAB = hasChecked;

        if(hasAB)
        {
            assetBundle = CacheEntry.GetAssetBundle();
        }
        else
        {
            // Without a bundle nothing is left pending, so IsDone is immediately true and
            // DispatchCallbacks stops at its null-request check.
            assetBundle = null;
            return;
        }

        // The holder asset names the main asset; older bundles keep their holder under the legacy
        // name.
        if(assetBundle.Contains(MAIN_ASSET_NAME))
        {
            // The holder is loaded synchronously; only the main asset it names is loaded
            // asynchronously.
            StringHolder mainAssetHolder = (StringHolder)assetBundle.LoadAsset(MAIN_ASSET_NAME, typeof(StringHolder));
            this.assetBundleRequest = assetBundle.LoadAssetAsync(mainAssetHolder.MainAssetName, typeof(UnityEngine.Object));
        }
        else if(assetBundle.Contains(MAIN_ASSET_NAME_LEGACY))
        {
            StringHolder mainAssetHolder = (StringHolder)assetBundle.LoadAsset(MAIN_ASSET_NAME_LEGACY, typeof(StringHolder));
            this.assetBundleRequest = assetBundle.LoadAssetAsync(mainAssetHolder.MainAssetName, typeof(UnityEngine.Object));
        }
        else
        {
            // assetBundleRequest stays null here, so, as in the no-bundle case, the item counts as
            // done and no asset-ready callback fires.
            Debug.LogError("Bundle: " + BundleName + " does not contain AssetNameHolder");
        }
    }

    public override void Update()
    {
    }

    /// <summary>
    /// True when there is no bundle, no request, or the request has finished.
    /// </summary>
    public override bool IsDone()
    {
        bool requestDone = assetBundleRequest == null || assetBundleRequest.isDone;
        bool result = assetBundle == null || requestDone;
        return result;
    }

    public void DispatchCallbacks()
    {
        if(!IsDone())
        {
            Debug.LogError("AssetManagerUnbundle::DispatchCallbacks() - Attempt to dispatch callbacks before unbundling is complete for bundle: " + this.BundleName);
            return;
        }

        if(assetBundleRequest == null)
        {
            Debug.LogError("AssetManagerUnbundle::DispatchCallbacks() - AssetBundleRequest is null for bundle: " + this.BundleName);
            return;
        }

        // Reports 1.0 + 1.0 × 0.1 = 1.1 in the PROCESSING state; DispatchAssetReady then reports
        // 1.0.
        Request.DispatchUnbundleProgress(1.0f);

        if(assetBundleRequest != null)
        {
            Request.DispatchAssetReady(Prefab);
        }
    }
}
