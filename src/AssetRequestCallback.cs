/*
 * Collects the listeners for one bundle request and maps each loading stage onto one progress
 * scale: URI 0–0.1 and WWW 0.1–1.0, both as LOADING, then unbundling 1.0–1.1 as PROCESSING.
 */
using UnityEngine;

internal class AssetRequestCallback
{
    private const float PROGRESS_URI_FRACTION = 0.1f;
    private const float PROGRESS_WWW_FRACTION = 0.9f;
    private const float PROGRESS_UNBUNDLE_FRACTION = 0.1f;

    public AssetRequestCallback(string bundleName)
    {
        BundleName = bundleName;
    }

    public string BundleName
    {
        get;
        private set;
    }

    private event LoadingProgressCallback progressUpdate;
    private event AssetReadyCallback assetReady;
    private event AssetBundleReadyCallback assetBundleReady;

    /// <summary>
    /// Null arguments are skipped, so a caller may subscribe to any subset of the three.
    /// </summary>
    public void AddCallback(LoadingProgressCallback progressReadyCallback, AssetReadyCallback assetReadyCallback, AssetBundleReadyCallback assetBundleReadyCallback)
    {
        if(progressReadyCallback != null)
        {
            progressUpdate += progressReadyCallback;
        }

        if(assetReadyCallback != null)
        {
            assetReady += assetReadyCallback;
        }

        if(assetBundleReadyCallback != null)
        {
            assetBundleReady += assetBundleReadyCallback;
        }
    }

    public void DispatchUriProgress(float progressFraction)
    {
        if(progressUpdate != null)
        {
            progressUpdate(ProgressState.LOADING, progressFraction * PROGRESS_URI_FRACTION);
        }
    }

    public void DispatchWWWProgress(float progressFraction)
    {
        if(progressUpdate != null)
        {
            // Example: progressFraction 0.5 gives 0.1 + 0.45 = 0.55.
            progressUpdate(ProgressState.LOADING, PROGRESS_URI_FRACTION + (progressFraction * PROGRESS_WWW_FRACTION));
        }
    }

    public void DispatchUnbundleProgress(float progressFraction)
    {
        if(progressUpdate != null)
        {
            // progressFraction 0 reports 1.0 and 1 reports 1.1.
            progressUpdate(ProgressState.PROCESSING, 1.0f + (progressFraction * PROGRESS_UNBUNDLE_FRACTION));
        }
    }

    public void DispatchAssetBundleReady(AssetManagerCacheEntry cacheEntry)
    {
        // The bundle is fetched before the listener check, so the entry caches it even when nobody
        // is subscribed.
        AssetBundle bundle = cacheEntry.GetAssetBundle();

        if(assetBundleReady != null)
        {
            foreach(AssetBundleReadyCallback callback in assetBundleReady.GetInvocationList())
            {
                callback(bundle);
            }
        }

    }

    public void DispatchAssetReady(GameObject prefab)
    {
        if(progressUpdate != null)
        {
            progressUpdate(ProgressState.PROCESSING, 1.0f);
        }

        if(assetReady != null)
        {
            // Each listener gets its own AssetReference for the same prefab.
            foreach(AssetReadyCallback callback in assetReady.GetInvocationList())
            {
                AssetReference reference = new AssetReference(this.BundleName, prefab);

                callback(reference);
            }
        }
    }

    /// <summary>
    /// True while any asset-ready listener is subscribed; this class never removes listeners.
    /// </summary>
    public bool IsWaitingOnAsset()
    {
        return assetReady != null;
    }
}
