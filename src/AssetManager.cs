/*
 * Fetches content at runtime. It queues asset-bundle downloads and their later unbundling into
 * prefabs, serves plain files as WWW results, bytes, text or JSON objects, and patches a local
 * cache by downloading manifest entries that are missing on disk. Bundle requests go through
 * InternalLoadAssetBundle, which adds them to a matching queued download or unbundle, answers from
 * the cache where possible, or queues a new download. Update has to be called every frame to
 * advance both priority queues: finished downloads move into the cache, and when a caller wants
 * the prefab they also go to the unbundle queue. File loads and patch downloads run as coroutines
 * sent through StartCoroutineSignal, which must be assigned first. Patching downloads missing
 * entries one at a time and ends either in the finished callback or in a hand-off to an external
 * updater followed by quitting.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Web;
using Twitch.Client.Shared;
using Twitch.Client.Shared.Signals;

public class AssetManager
{
    /// <summary>
    /// One shared cache for the whole program. Downloaded bundles, registered prefabs, purging and
    /// the do-not-purge list all go through it.
    /// </summary>
    private static AssetManagerCache cache = new AssetManagerCache();

    // The current digest file.
    public static AssetManifest Manifest = null;

    // This is file name of the digest file that was loaded and used to populate the internal dictionary.
    // Only need to reload the digest file from the server if it changed.
    private static string currentAssetManifestURI = null;

    //Active downloads
    private static PriorityUpdateQueue<AssetManagerDownload> downloadUpdateQueue = new PriorityUpdateQueue<AssetManagerDownload>(32);

    //Active unbundlings
    private static PriorityUpdateQueue<AssetManagerUnbundle> unbundleUpdateQueue = new PriorityUpdateQueue<AssetManagerUnbundle>(1);

    //Download priorities
    private const int LEVEL_DOWNLOAD_PRIORITY = 100000;

    //Patching data
    private static Queue<AssetEntry> requiredAssetsToDownload = new Queue<AssetEntry>();
    /// <summary>
    /// Number of manifest entries ProcessRequiredUpdates found missing on disk. Together with the
    /// queue's remaining count it gives the index shown in progress reports.
    /// </summary>
    private static int totalRequiredAssetsCount = 0;
    /// <summary>
    /// Sum of FileSize over the missing entries. Each entry's share of overall patch progress is
    /// its FileSize divided by this value.
    /// </summary>
    private static long totalSizeOfAllDownloads = 0;
    /// <summary>
    /// Fraction of the patch already finished. It grows by an entry's share when that entry's
    /// download ends, whether the download succeeded or failed.
    /// </summary>
    private static double completedProgress = 0.0;
    /// <summary>
    /// These patching callbacks are stored in static fields because the download coroutines read
    /// them from here to report progress, errors and completion to the caller.
    /// </summary>
    private static System.Action onPatchingFinishedCallback = null;
    private static System.Action<UpdateProgress> onPatchingProgressCallback = null;
    private static System.Action<string> onPatchingErrorCallback = null;

    /// <summary>
    /// Snapshot passed to the patching progress callback on each frame while an entry downloads.
    /// AssetIndex is taken after the entry leaves the queue, so it runs from 1 to TotalAssets.
    /// </summary>
    public class UpdateProgress
    {
        public AssetEntry AssetEntry;
        public int AssetIndex;
        public int TotalAssets;

        /// <summary>
        /// AssetProgress is the current download's own fraction. TotalProgress weights that
        /// fraction by file size and adds the finished share. Example: 0.3 already done plus a
        /// 200-byte entry out of 1000 bytes at half way gives 0.3 + 0.5 × 0.2 = 0.4.
        /// </summary>
        public float AssetProgress;
        public float TotalProgress;

        public UpdateProgress(AssetEntry assetEntry, int assetIndex, int totalAssets, float assetProgress, float totalProgress)
        {
            AssetEntry = assetEntry;
            AssetIndex = assetIndex;
            TotalAssets = totalAssets;
            AssetProgress = assetProgress;
            TotalProgress = totalProgress;
        }
    }
    


    /// <summary>
    /// The start coroutine signal from twitch client
    /// </summary>
    public static StartCoroutineSignal StartCoroutineSignal
    {
        // StartDownload and ProcessNextRequiredUpdate dispatch their coroutines through this
        // signal. It must be set before any file load or patching call, or the dispatch
        // dereferences null.
        get;
        set;
    }


    #region --- Update ---
    /// <summary>
    /// Updates the queue based on the active downloads 
    /// </summary>
    public static void Update()
    {
        // Downloads are advanced first. Any unbundle created from a download that finished during
        // this call is then already in unbundleUpdateQueue when that queue is updated below.
        downloadUpdateQueue.Update();
        List<AssetManagerDownload> completedDownloads = downloadUpdateQueue.GetDoneItemsThisUpdate();
        if (completedDownloads.Count > 0)
        {
            ProcessCompletedDownloads(completedDownloads);
        }

        unbundleUpdateQueue.Update();
        List<AssetManagerUnbundle> completedUnbundles = unbundleUpdateQueue.GetDoneItemsThisUpdate();
        if (completedUnbundles.Count > 0)
        {
            ProcessCompletedUnbundles(completedUnbundles);
        }
    }

    /// <summary>
    /// Registers each prefab in the cache before dispatching callbacks, so a callback that calls
    /// TryGetCachedBundle for the same name finds it.
    /// </summary>
    static void ProcessCompletedUnbundles(List<AssetManagerUnbundle> completedUnbundles)
    {
        foreach(AssetManagerUnbundle completedUnbundle in completedUnbundles)
        {
            string bundleName = completedUnbundle.BundleName;
            GameObject prefab = completedUnbundle.Prefab;

            //Unbundle complete, save to cached list
            cache.RegisterPrefab(bundleName, prefab);
            
            //Fire off registered callbacks
            completedUnbundle.DispatchCallbacks();
        }
    }

    /// <summary>
    /// Each finished bundle is stored in the cache first, then callers who only want the bundle are
    /// notified. An unbundle is queued only when the request still has a callback waiting for the
    /// prefab.
    /// </summary>
    static void ProcessCompletedDownloads(List<AssetManagerDownload> completedDownloads)
    {
        foreach(AssetManagerDownload completedDownload in completedDownloads)
        {
            AssetManagerCacheEntry newCachedEntry = cache.AddToCache(completedDownload.BundleName, completedDownload.www, completedDownload.Purgeable);
            AssetRequestCallback request = completedDownload.Request;
        
            //Fire off registered callbacks that want it loaded into memory
            request.DispatchAssetBundleReady(newCachedEntry);

            // A request that carried only bundle-ready callbacks ends here. A request with an
            // asset-ready callback still needs its prefab extracted, which the unbundle queue does
            // in a later Update.
            if(request.IsWaitingOnAsset())
            {
                //Did not have a download callback, so insert this request into unbundling queue.
                AssetManagerUnbundle newUnbundle = new AssetManagerUnbundle(completedDownload.BundleName, newCachedEntry, completedDownload.Request);
                unbundleUpdateQueue.Add(newUnbundle);
            }
        }
    }
    #endregion


    #region --- Startup and Shutdown ---

    /// <summary>
    /// Tears down the shared cache. The two queues are not touched here.
    /// </summary>
    public static void OnApplicationExit()
    {
        //Cancel any ongoing downloads
        AssetManager.cache.Destroy();
    }


    #endregion

    #region --- Load Asset Files from Server ---
    /// <summary>
    /// Checks if a bundle exists in cache.  
    /// NOTE: bundleName is the actual name of the bundle file with no parameters
    /// </summary>
    public static bool HasBundle(string bundleName)
    {
        // Checks only the downloaded-bundle side of the cache, not whether a prefab has been
        // unbundled yet. TryGetCachedBundle checks for the prefab.
        return cache.HasWWWCached(bundleName);
    }


    /// <summary>
    /// Used by the asset pool and dynamic prefab placer to temporarily get the prefab asset to spawn online things online.
    /// Only use this for gameplay.
    /// NOTE: bundleName is the actual name of the bundle file with no parameters
    /// </summary>
    public static GameObject TryGetCachedBundle(string bundleName)
    {
        // Looks up an already registered prefab only. It never starts a download or an unbundle.
        return cache.TryGetPrefab(bundleName);
    }

    /// <summary>
    /// Trigger a cache flush.  this will remove any cached asset bundles that were not registered and flagged.
    /// Only meant to be called before a map loads.
    /// 
    /// NOTE: when the client is done using an asset, the manager should be Unregistered.
    /// Otherwise the memory will not be freed. (Triggers unload of items)
    /// </summary>
    public static void PurgeBundles(bool purgeAllLoadedObjects)
    {
        // Delegates to the shared cache. Downloads and unbundles still sitting in the queues are
        // not affected by a purge.
        cache.Purge(purgeAllLoadedObjects);
    }


    /// <summary>
    /// Push a new download.  Only begins the process when PriorityUpdateQueue.Update is called.
    /// </summary>
    public static void LoadAssetBundle(string bundleName, int priority, LoadingProgressCallback progressCallback, AssetBundleReadyCallback assetBundleReadyCallback)
    {
        // Overload that passes purgable as false.
        AssetManager.LoadAssetBundle(bundleName, false, priority, progressCallback, assetBundleReadyCallback);
    }


    /// <summary>
    /// Push a new download.  Only begins the process when PriorityUpdateQueue.Update is called.
    /// </summary>
    public static void LoadAssetBundle(string bundleName, bool purgable, int priority, LoadingProgressCallback progressCallback, AssetBundleReadyCallback assetBundleReadyCallback)
    {
        InternalLoadAssetBundle(bundleName, purgable, priority, progressCallback, null, assetBundleReadyCallback);
    }

    /// <summary>
    /// Dedicated asset load request for level downloads.  Ensures they are all a specific priority to work correctly.
    /// </summary>
    public static void LoadLevelBundle(string bundleName, LoadingProgressCallback progressCallback, AssetBundleReadyCallback assetBundleReadyCallback)
    {
        // Level bundles always use LEVEL_DOWNLOAD_PRIORITY and are never purgeable.
        // CancelLevelDownload finds a level download by comparing against that exact priority.
        InternalLoadAssetBundle(bundleName, false, LEVEL_DOWNLOAD_PRIORITY, progressCallback, null, assetBundleReadyCallback);
    }


    /// <summary>
    /// Push a new download.  Only begins the process when PriorityUpdateQueue.Update is called.
    /// </summary>
    public static void LoadBundleIntoMemory(string bundleName, bool purgeable, int priority, LoadingProgressCallback progressCallback, AssetReadyCallback assetReadyCallback)
    {
        // Passes an asset-ready callback and no bundle-ready callback. The request therefore waits
        // on the prefab and is routed through unbundling, either here or after its download
        // finishes.
        InternalLoadAssetBundle(bundleName, purgeable, priority, progressCallback, assetReadyCallback, null);
    }

    /// <summary>
    /// Checks three places in order: the download queue, the unbundle queue, then the cache. A name
    /// that is already queued gets the new callbacks added to its existing request instead of a
    /// second entry.
    /// </summary>
    private static void InternalLoadAssetBundle(string bundleName, bool purgeable, int priority, LoadingProgressCallback progressCallback, AssetReadyCallback assetReadyCallback, AssetBundleReadyCallback assetBundleReadyCallback)
    {
        //Is this download already in the queue?
        List<AssetManagerDownload> queuedDownloadItems = new List<AssetManagerDownload>();
        // Each queue is copied into a list and searched by BundleName; the first match is used.
        downloadUpdateQueue.GetAllQueueItems(ref queuedDownloadItems);

        IEnumerable<AssetManagerDownload> queryDownload = from AssetManagerDownload in queuedDownloadItems
                                                          where AssetManagerDownload.BundleName == bundleName
                                                          select AssetManagerDownload;

        AssetManagerDownload download = queryDownload.FirstOrDefault();
        if (download != null)
        {
            //Already has an active download, add extra info to it
            download.Request.AddCallback(progressCallback, assetReadyCallback, assetBundleReadyCallback);

            //If the caller wants to make sure its loaded in... it may need a higher priority than the download
            if (priority > 0)
            {
                // Any positive priority replaces the current one with priority + 1, so priority 5
                // becomes 6. This can raise or lower the existing value. A priority of 0 or less
                // leaves it unchanged.
                download.Priority = priority + 1;
            }
            // Returning here means the purgeable argument is ignored for a merged request; the
            // queued entry keeps its own setting.
            return;
        }


        //Is this unbundle already in the queue?
        List<AssetManagerUnbundle> queuedUnbundleItems = new List<AssetManagerUnbundle>();
        unbundleUpdateQueue.GetAllQueueItems(ref queuedUnbundleItems);

        IEnumerable<AssetManagerUnbundle> queryUnbundle = from AssetManagerUnbundle in queuedUnbundleItems
                                                          where AssetManagerUnbundle.BundleName == bundleName
                                                          select AssetManagerUnbundle;

        AssetManagerUnbundle unbundle = queryUnbundle.FirstOrDefault();
        if(unbundle != null)
        {
            //Already has an active unbundle, add extra info to it
            unbundle.Request.AddCallback(progressCallback, assetReadyCallback, assetBundleReadyCallback);

            //If the caller wants to make sure its loaded in... it may need a higher priority than the download
            if (priority > 0)
            {
                // An unbundle already queued follows the same rule: a positive priority replaces
                // its current one with priority + 1.
                unbundle.Priority = priority + 1;
            }
            return;
        }
        
        //Does this have a cache entry and are we able to load it this frame?
        var newRequest = new AssetRequestCallback(bundleName);
        // The request is built before the cache check, so the immediate-dispatch paths and the
        // queued paths share it.
        newRequest.AddCallback(progressCallback, assetReadyCallback, assetBundleReadyCallback);

        // Cached bundle: no download is needed, and the callbacks may fire before this method
        // returns.
        if(cache.HasWWWCached(bundleName))
        {
            AssetManagerCacheEntry cache_entry = cache.GetEntry(bundleName);

            // A waiting asset callback needs a prefab. If an earlier unbundle already registered
            // one, it is delivered at once. Otherwise only the unbundle step is queued and the
            // download is skipped.
            if(newRequest.IsWaitingOnAsset())
            {
                GameObject prefab = cache.TryGetPrefab(bundleName);
                if (prefab != null) //already loaded into memory
                {
                    newRequest.DispatchAssetReady(prefab);
                }
                else
                {
                    AssetManagerUnbundle newUnbundle = new AssetManagerUnbundle(bundleName, cache_entry, newRequest);
                    unbundleUpdateQueue.Add(newUnbundle);
                }
            }
            else
            {
                // Only bundle-ready callbacks were supplied, so the cached entry is handed over
                // directly and nothing is queued.
                newRequest.DispatchAssetBundleReady(cache_entry);
            }
        }
        else
        {
            // Not cached: the new download carries the request. Its callbacks fire from
            // ProcessCompletedDownloads once Update sees the download done.
            AssetManagerDownload newDownload = new AssetManagerDownload(bundleName, purgeable, priority, newRequest);
            downloadUpdateQueue.Add(newDownload);
        }
    }
    #endregion


    #region --- Download stats ---
    /// <summary>
    /// Returns a float from 0 to 1 - the sum of all progress done so far / number of active downloads.
    /// 1 means complete... or no downloads.
    /// </summary>
    public static float GetCurrentDownloadProgress()
    {
        // Averages Progress over the items returned by GetActiveItems, not over the whole queue.
        // Example: two active downloads at 0.5 and 1.0 give 0.75.
        List<AssetManagerDownload> activeDownloads = downloadUpdateQueue.GetActiveItems();
        int count = activeDownloads.Count;
        // An empty active list returns 1 instead of dividing by zero.
        if (count == 0)
            return 1f;

        float progress = 0f;
        foreach(AssetManagerDownload download in activeDownloads)
        {
            progress += download.Progress;
        }

        return progress / count;
    }

    /// <summary>
    /// Number of queued downloads.
    /// </summary>
    public static int GetCurrentDownloadCount()
    {
        // Counts every item held by the download queue. Unbundles are not included;
        // GetCurrentDownloadAndUnbundleCount adds them.
        return downloadUpdateQueue.GetNumTotalItems();
    }

    public static int GetCurrentDownloadAndUnbundleCount()
    {
        return downloadUpdateQueue.GetNumTotalItems() + unbundleUpdateQueue.GetNumTotalItems();
    }
    #endregion


    #region --- Download controls ---
    /// <summary>
    /// This cancels a level download.
    /// </summary>
    public static bool CancelLevelDownload()
    {
        // Cancels only the first queued download whose priority equals LEVEL_DOWNLOAD_PRIORITY and
        // returns true. Returns false when no download matches.
        List<AssetManagerDownload> queuedDownloadItems = new List<AssetManagerDownload>();
        downloadUpdateQueue.GetAllQueueItems(ref queuedDownloadItems);
        
        foreach (AssetManagerDownload download in queuedDownloadItems)
        {
            if (download.Priority == LEVEL_DOWNLOAD_PRIORITY)
            {
                download.Cancel();
                return true;
            }
        }

        return false;
    }
    #endregion


    #region --- Want To Keep Between Levels ---
    /// <summary>
    /// Call when the game is over and the player has returned to main menu.
    /// </summary>
    public static void ResetPersistantBundles()
    {
        // Clearing first drops the previous profile's entries. Afterwards only the names added
        // below are on the list.
        cache.ClearDoNotPurgeList();

        //This must always be in memory, even when purge is called.
        cache.AddToDoNotPurgeList("Resources");

        // Each ID below is dereferenced directly, so ProfileManager.Profile, its weapon loadout
        // and its avatar parts in all five slots must be populated. The equipped weapons and the
        // worn parts are the names kept on the list.
        cache.AddToDoNotPurgeList(ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID);
        cache.AddToDoNotPurgeList(ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID);
        cache.AddToDoNotPurgeList(ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID);
        cache.AddToDoNotPurgeList(ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID);

        cache.AddToDoNotPurgeList(ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Head).Id);
        cache.AddToDoNotPurgeList(ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Hands).Id);
        cache.AddToDoNotPurgeList(ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Chest).Id);
        cache.AddToDoNotPurgeList(ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Legs).Id);
        cache.AddToDoNotPurgeList(ProfileManager.Profile.Avatar.GetAvatarPartInSlot(BodyPartSlots.Arms).Id);
    }
    #endregion


    #region --- Load Manifest ---

    /// <summary>
    /// Reports the asset manifest as loaded.
    /// </summary>
    public static void LoadAssetManifest(System.Action onFinishedCallback, System.Action onErrorCallback)
    {
        onFinishedCallback();
    }

    /// <summary>
    /// Decides whether the running copy may patch itself. Data paths starting with a slash or
    /// backslash are refused before any drive check. Otherwise the drive type reported by
    /// Win32.GetDriveType must be Fixed or CDROM.
    /// </summary>
    public static bool IsLocallyHostedApplication
    {
        get
        {
            string dataPath = Application.dataPath;
            if (dataPath.StartsWith("/") || dataPath.StartsWith("\\"))
            {
                Debug.LogWarning("Attempt to patch from a UNC Path: " + dataPath);
                return false;
            }

            // GetPathRoot turns a path such as C:\Game\Data into C:\, and that root is what the
            // drive-type query receives.
            string driveLetter = System.IO.Path.GetPathRoot(dataPath);
            Win32.DriveType driveType = Win32.GetDriveType(driveLetter);
            if (driveType != Win32.DriveType.Fixed && driveType != Win32.DriveType.CDROM)
            {
                Debug.LogWarning("Attempt to patch from an invalid Drive Type [" + driveType.ToString() + "]: " + dataPath);
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Always true, so LoadAssetFile reads from LocalCachePath and ProcessRequiredUpdates goes on
    /// past its early return.
    /// </summary>
    public static bool UseLocalCache
    {
        get
        {
            return true;
        }
    }

    public static string LocalCachePath
    {
        get
        {
            // Both folders are built from the parent of the data folder, joined with a fixed
            // relative path.
            string fullPath = Path.GetDirectoryName(Application.dataPath);
            return Path.Combine(fullPath, "Assets/Resources/ManifestFiles");
        }
    }

    public static string PatchFolderPath
    {
        get
        {
            string fullPath = Path.GetDirectoryName(Application.dataPath);
            return Path.Combine(fullPath, "Patch");
        }
    }

    /// <summary>
    /// Requires Manifest to be set. A name the manifest cannot map is logged as an error and
    /// returns null, never an empty string.
    /// </summary>
    public static string GetAssetRelPath(string assetFileName)
    {
        string relPath = Manifest.GetAssetRelPath(assetFileName);
        if (string.IsNullOrEmpty(relPath))
        {
            Debug.LogError("Unable to find asset in asset manifest: " + assetFileName);
            return null;
        }

        return relPath;
    }
    #endregion

    #region --- Not Cached or In Asset Manifest ---

    /// <summary>
    /// Resolves a file name to a URL and starts a WWW for it. Local-disk overrides for localization
    /// files and bundles are tried first; they are controlled by ClientPrefs flags. Anything not
    /// handled there falls through to the manifest files folder. The WWW is returned at once, and
    /// the WaitForWWW coroutine delivers results through the callbacks.
    /// </summary>
    public static WWW LoadAssetFile(string assetFileName, System.Action<string, WWW> onLoadedCallback, System.Action<string, float, WWW> onProgressCallback, System.Action onErrorCallback)
    {
        bool isUsingLocal = false;
        isUsingLocal = true;

        //This is for accessing the assets when running as editor and trying to load through the web.
        if (Application.isEditor || Debug.isDebugBuild || isUsingLocal)
        {
            // Matching is case-insensitive because the name is lowercased first. Files with these
            // three prefixes are read from a deployment folder above the data path only when the
            // QuickStart.LoadLocFileFromHdd pref is 1. Otherwise they fall through to the code
            // below.
            if (assetFileName.ToLower().StartsWith("filterednames-") ||
                assetFileName.ToLower().StartsWith("filteredwords-") ||
                assetFileName.ToLower().StartsWith("loctable-"))
            {
                //Localization Files
                if (ClientPrefs.GetInt("QuickStart.LoadLocFileFromHdd", 0) == 1)
                {
                    var filepath = "file://" + Application.dataPath + "/../../Code/Deployment/DataFiles/" + assetFileName;
                    return StartDownload(new WWW(filepath), assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback);
                }
            }
            else if (assetFileName.EndsWith(".unity3d"))
            {
                //Bundles
                if (Application.platform == RuntimePlatform.OSXWebPlayer)
                {
                    // On this platform bundles are read from an AssetBundles folder inside the
                    // data path, under the subfolder chosen by GetSubFolder.
                    var filepath_base = "file://" + Application.dataPath + "/AssetBundles/";
                    var filepath = filepath_base + GetSubFolder(assetFileName) + assetFileName;

                    if (!String.IsNullOrEmpty(filepath))
                    {
                        return StartDownload(new WWW(filepath), assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback);
                    }
                }
                else if (ClientPrefs.GetInt("QuickStart.LoadFromHdd", 0) == 1)
                {
                    //Local Hdd     
                    var filepath_base = "file://" + Application.dataPath + "/../AssetBundles/";
                    // This branch runs only when QuickStart.LoadFromHdd is 1. Outside the editor
                    // and the web player, the base becomes two directories above the data path
                    // instead of an AssetBundles folder beside it.
                    if (!Application.isEditor && !Application.isWebPlayer)
                    {
                        filepath_base = "file://" + Application.dataPath + "/../../";
                    }

                    var filepath = filepath_base + GetSubFolder(assetFileName) + assetFileName;
                    if (!String.IsNullOrEmpty(filepath))
                    {
                        return StartDownload(new WWW(filepath), assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback);
                    }
                }
            }
        }

        // Reached when no local override applied. JSON, XML and text files are requested with a .z
        // extension instead, so items.json is fetched as items.z. That renamed name is what the
        // callbacks receive.
        if (Path.GetExtension(assetFileName).ToLower() == ".json" || Path.GetExtension(assetFileName).ToLower() == ".xml" || Path.GetExtension(assetFileName).ToLower() == ".txt")
        {
            assetFileName = Path.ChangeExtension(assetFileName, ".z");
        }

        // relPath starts from the parent of the data folder. When that path is rooted,
        // Path.Combine with LocalCachePath returns relPath unchanged.
        string relPath = Path.GetDirectoryName(Application.dataPath) + "/Assets/Resources/ManifestFiles/" + assetFileName;
        if (UseLocalCache)
        {
            string fullpath = Path.Combine(LocalCachePath, relPath);
            string filepath = "file://" + fullpath;

            return StartDownload(new WWW(filepath), assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback);
        }
        else
        {
            string filepath = WebProxy.ContentHostURI + "Assets/" + relPath;

            WWW www = null;
            if (!AssetManager.UseLocalCache && relPath.EndsWith(".unity3d"))
            {
                www = WWW.LoadFromCacheOrDownload(filepath, 0);
            }
            else
            {
                www = new WWW(filepath);
            }
            return StartDownload(www, assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback);
        }
    }

    /// <summary>
    /// Picks a bundle subfolder from the lowercased name using the first rule that matches, so
    /// order matters. att_ is tested before _skin_, which is tested before wp_:
    /// wp_rifle_skin_red.unity3d goes to WeaponSkins/. Names that match no rule go to Levels/.
    /// </summary>
    static string GetSubFolder(string assetFileName)
    {
        assetFileName = assetFileName.ToLower();

        if (assetFileName.StartsWith("att_"))
        {
            return "WeaponAttachments/";
        }
        else if (assetFileName.Contains("_skin_"))
        {
            return "WeaponSkins/";
        }
        else if (assetFileName.StartsWith("wp_"))
        {
            return "BaseWeapons/";
        }
        else if (assetFileName.StartsWith("head-"))
        {
            return "BodyParts/Head/";
        }
        else if (assetFileName.StartsWith("arm-"))
        {
            return "BodyParts/Arm/";
        }
        else if (assetFileName.StartsWith("chest-"))
        {
            return "BodyParts/Chest/";
        }
        else if (assetFileName.StartsWith("hand-"))
        {
            return "BodyParts/Hand/";
        }
        else if (assetFileName.StartsWith("leg-"))
        {
            return "BodyParts/Leg/";
        }
        else if (assetFileName.StartsWith("pwn-"))
        {
            return "Pwns/";
        }
        else if (assetFileName.StartsWith("locsoundpack-"))
        {
            return "SoundPacks/";
        }
        else if (assetFileName == "resources.unity3d")
        {
            // Exact, whole-name match after lowercasing.
            return "WebPlayer/";
        }
        else
        {
            return "Levels/";
        }
    }


    /// <summary>
    /// Sends the waiting coroutine through StartCoroutineSignal and returns the same WWW, so
    /// callers can also poll it directly.
    /// </summary>
    private static WWW StartDownload(WWW www, string assetFileName, System.Action<string, WWW> onLoadedCallback, System.Action<string, float, WWW> onProgressCallback, System.Action onErrorCallback)
    {
        AssetManager.StartCoroutineSignal.Dispatch(WaitForWWW(www, assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback));
        return www;
    }

    /// <summary>
    /// Polls once per frame at end of frame. Progress is reported only while the WWW is not done,
    /// so the last value reported can be below 1.
    /// </summary>
    private static IEnumerator WaitForWWW(WWW waitingWWW, string assetFileName, System.Action<string, WWW> onLoadedCallback, System.Action<string, float, WWW> onProgressCallback, System.Action onErrorCallback)
    {
        while (!waitingWWW.isDone)
        {
            if (onProgressCallback != null)
            {
                onProgressCallback(assetFileName, waitingWWW.progress, waitingWWW);
            }

            yield return new WaitForEndOfFrame();
        }

        // A non-null error is logged, the error callback runs, and the coroutine stops; the loaded
        // callback is never called in that case.
        if (waitingWWW.error != null)
        {
            Debug.LogError("Asset download failed: " + assetFileName + Environment.NewLine + WWWUtilities.GetWWWDetails(waitingWWW));
            if (onErrorCallback != null)
            {
                onErrorCallback();
            }
            yield break;
        }

        if (onLoadedCallback != null)
        {
            onLoadedCallback(assetFileName, waitingWWW);
        }
    }

    /// <summary>
    /// Reads the finished WWW's bytes and inflates them when the name passed back ends in .z.
    /// LoadAssetFile produces such names for .json, .xml and .txt requests on its fall-through
    /// path; files served by a local override keep their original name and are left as they are. No
    /// progress callback is passed.
    /// </summary>
    public static void LoadAssetFileAsBytes(string assetFileName, System.Action<string, byte[]> onLoadedCallback, System.Action onErrorCallback)
    {
        LoadAssetFileFromServer(assetFileName, delegate(string assetName, WWW www) {
            byte[] fileBytes = www.bytes;

            // decompress ".z" files
            if (assetName.EndsWith(".z"))
            {
                fileBytes = CompressionUtilities.DecompressBlob(fileBytes);
            }

            // invoke callback
            if (onLoadedCallback != null)
            {
                onLoadedCallback(assetName, fileBytes);
            }
        }, null, onErrorCallback);
    }

    private static WWW LoadAssetFileFromServer(string assetFileName, System.Action<string, WWW> onLoadedCallback, System.Action<string, float, WWW> onProgressCallback, System.Action onErrorCallback)
    {
        return LoadAssetFile(assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback);
    }

    /// <summary>
    /// Builds on LoadAssetFileAsBytes, so decompression has already happened. StreamReader decodes
    /// with its default UTF-8 and honours a byte-order mark. onLoadedCallback must not be null,
    /// because it is called without a check.
    /// </summary>
    public static void LoadAssetFileAsText(string assetFileName, System.Action<string, string> onLoadedCallback, System.Action onErrorCallback)
    {
        LoadAssetFileAsBytes(assetFileName, delegate(string assetName, byte[] fileBytes) {
            MemoryStream ms = new MemoryStream(fileBytes);
            StreamReader reader = new StreamReader(ms);
            string value = reader.ReadToEnd();
            onLoadedCallback(assetName, value);
        }, onErrorCallback);
    }

    /// <summary>
    /// Unlike the other loaders this one is synchronous. It loads a TextAsset from Resources under
    /// ManifestFiles, with the name lowercased, and runs one of the two callbacks before returning.
    /// Both callbacks must be non-null.
    /// </summary>
    public static void LoadAssetFileAsJsonObject<T>(string assetFileName, System.Action<string, T> onLoadedCallback, System.Action onErrorCallback)
    {
        bool isUsingLocal = false;
        isUsingLocal = true;
        //Download from local asset files
        string localfile = string.Empty;
        if (Application.isEditor || isUsingLocal)
        {
            localfile = "ManifestFiles/" + assetFileName.ToLower();
        }

        Debug.Log("Loading Json file from localfile: " + localfile);
        TextAsset txt = Resources.Load<TextAsset>(localfile);
        if (txt == null)
        {
            Debug.LogError("Could not load file '" + localfile);
            onErrorCallback();
        }
        else
        {
            string json = txt.text;
            // The callback receives the name as the caller passed it, not the lowercased Resources
            // path.
            T itemObject = JSONUtility.ToObject<T>(json);
            onLoadedCallback(assetFileName, itemObject);
        }
    }

    #endregion

    #region --- Patching ---

    public static void CheckForRequiredUpdates(System.Action onSuccessCallback, System.Action<string> onFailureCallback, System.Action CannotPatchErrorCallback, System.Action NeedsPatchErrorCallback)
    {
        onSuccessCallback();
    }

    /// <summary>
    /// Starts patching the local cache. Each manifest entry whose file is absent under
    /// LocalCachePath is queued and its size added to the total. The downloads then run one after
    /// another through ProcessNextRequiredUpdate. If files are missing and the app is not locally
    /// hosted, NeedsPatchCallback runs instead, so it must be non-null in that case. Manifest must
    /// be set before calling.
    /// </summary>
    public static void ProcessRequiredUpdates(System.Action onFinishedCallback, System.Action<UpdateProgress> onProgressCallback, System.Action<string> onErrorCallback, System.Action NeedsPatchCallback)
    {
        if (!UseLocalCache)
        {
            if (onFinishedCallback != null)
            {
                onFinishedCallback();
            }
            return;
        }

        // The count and progress restart at zero for this run. The queue itself is only added to
        // here and is drained by the download chain.
        totalRequiredAssetsCount = 0;
        completedProgress = 0.0;
        foreach (KeyValuePair<string, AssetEntry> item in Manifest.AssetsByName)
        {
            string localCacheFileName = Path.Combine(LocalCachePath, item.Value.RelPath);
            Debug.Log("assetEntry to loade " + localCacheFileName);
            // Only the file's existence is checked, not its size or content.
            if (!File.Exists(localCacheFileName))
            {
                requiredAssetsToDownload.Enqueue(item.Value);
                totalSizeOfAllDownloads += item.Value.FileSize;
                totalRequiredAssetsCount++;
            }
        }

        // Assets are missing and the application can't be patched from where it runs
        bool isLocallyHosted = AssetManager.IsLocallyHostedApplication;
        if (totalRequiredAssetsCount > 0 && !isLocallyHosted)
        {
            NeedsPatchCallback();
            return;
        }

        // Stored before the first download starts, because the coroutines read the callbacks from
        // these fields.
        onPatchingFinishedCallback = onFinishedCallback;
        onPatchingProgressCallback = onProgressCallback;
        onPatchingErrorCallback = onErrorCallback;

        // With nothing missing the queue is empty, and this call goes straight to
        // CompleteRequiredUpdates.
        ProcessNextRequiredUpdate();
    }

    /// <summary>
    /// One step of the sequential chain: it dequeues a single entry and starts that entry's
    /// coroutine, which calls back here when done. The chain therefore runs one patch download at a
    /// time.
    /// </summary>
    private static void ProcessNextRequiredUpdate()
    {
        if (requiredAssetsToDownload.Count == 0)
        {
            // no more to process
            CompleteRequiredUpdates();
            return;
        }

        // download next to process

        AssetEntry assetEntry = requiredAssetsToDownload.Dequeue();
        // Patch downloads always come from the content host. The URL is the host, then Assets/,
        // then the entry's relative path.
        string fullpath = WebProxy.ContentHostURI + "Assets/" + assetEntry.RelPath;
        WWW www = new WWW(fullpath);
        StartCoroutineSignal.Dispatch(WaitForRequiredUpdateWWW(www, assetEntry));
    }

    private static IEnumerator WaitForRequiredUpdateWWW(WWW www, AssetEntry assetEntry)
    {
        // The entry's share of the total work is its size over the sum of all missing sizes; 200
        // of 1000 bytes gives 0.2.
        double totalPercentWork = (double)assetEntry.FileSize / (double)totalSizeOfAllDownloads;
        while (!www.isDone)
        {
            double totalProgress = completedProgress + (www.progress * totalPercentWork);
            // Computed after the dequeue: with 5 entries and 4 still queued, this reports index 1.
            int assetIndex = totalRequiredAssetsCount - requiredAssetsToDownload.Count;
            UpdateProgress updateProgress = new UpdateProgress(assetEntry, assetIndex, totalRequiredAssetsCount, www.progress, (float)totalProgress);
            // Called without a null check, so ProcessRequiredUpdates must be given a progress
            // callback.
            onPatchingProgressCallback(updateProgress);

            yield return new WaitForEndOfFrame();
        }

        // A failed entry still adds its share to completedProgress, and the chain moves on, so one
        // error does not stop the remaining downloads.
        if (www.error != null)
        {
            Debug.LogError("Asset download failed: " + assetEntry.RelPath + Environment.NewLine + WWWUtilities.GetWWWDetails(www));
            if (onPatchingErrorCallback != null)
            {
                onPatchingErrorCallback(assetEntry.RelPath);
            }

            completedProgress += totalPercentWork;
            ProcessNextRequiredUpdate();
            yield break;
        }

        // The manifest's relative path is resolved and must stay under LocalCachePath before
        // anything is written. A path that escapes is reported like a failed download and skipped.
        string localCacheFileName = Path.Combine(LocalCachePath, assetEntry.RelPath);
        if (!IsPathInsideFolder(LocalCachePath, localCacheFileName))
        {
            Debug.LogError("Asset path is outside the local cache folder: " + assetEntry.RelPath);
            if (onPatchingErrorCallback != null)
            {
                onPatchingErrorCallback(assetEntry.RelPath);
            }

            completedProgress += totalPercentWork;
            ProcessNextRequiredUpdate();
            yield break;
        }

        string localDirPath = Path.GetDirectoryName(localCacheFileName);
        if (!Directory.Exists(localDirPath))
        {
            Directory.CreateDirectory(localDirPath);
        }

        // The bytes are read once and used for both writes below.
        byte[] fileBytes = www.bytes;

        // We will save the game update zip off in a separate directory and copy it is at end of process
        if (assetEntry.RelPath.ToLower().StartsWith("ocstandalonewin32-update") && assetEntry.RelPath.EndsWith(".zip"))
        {
            // Update archives are written twice. One copy goes to the Patch folder, where
            // CompleteRequiredUpdates looks for *.zip files. The other goes to the local cache
            // below, so the entry no longer counts as missing.
            string patchPath = PatchFolderPath;
            if (!Directory.Exists(patchPath))
            {
                Directory.CreateDirectory(patchPath);
            }
            string patchFullPath = Path.Combine(patchPath, assetEntry.RelPath);
            if (IsPathInsideFolder(patchPath, patchFullPath))
            {
                FileStream fs = File.OpenWrite(patchFullPath);

                fs.Write(fileBytes, 0, fileBytes.Length);
                fs.Close();

                Debug.Log("Caching PATCH asset: " + patchFullPath);
            }
            else
            {
                Debug.LogError("Patch path is outside the patch folder: " + assetEntry.RelPath);
            }
        }

        // The cache copy is written for every successful entry, update archives included; its
        // directory was created above if it did not exist.
        FileStream outputFile = File.OpenWrite(localCacheFileName);
        outputFile.Write(fileBytes, 0, fileBytes.Length);
        outputFile.Close();

        // Success adds the same share as failure before the next entry starts.
        completedProgress += totalPercentWork;

        ProcessNextRequiredUpdate();
    }


    /// <summary>
    /// Both paths are normalised with GetFullPath, which resolves .. segments, and the base gets
    /// exactly one trailing separator. A base of C:\cache accepts C:\cache\a.txt but rejects
    /// C:\cache2\a.txt and C:\cache\..\x. The comparison is ordinal, so letter case must match.
    /// </summary>
    private static bool IsPathInsideFolder(string basePath, string candidatePath)
    {
        string fullBase = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullCandidate = Path.GetFullPath(candidatePath);
        return fullCandidate.StartsWith(fullBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// Any .zip file in the Patch folder sends control to ApplyPatches instead of the finished
    /// callback. This includes files not written during this run. The finished callback is then not
    /// called.
    /// </summary>
    private static void CompleteRequiredUpdates()
    {
        if (Directory.Exists(PatchFolderPath))
        {
            string[] existingFiles = Directory.GetFiles(PatchFolderPath, "*.zip");
            if (existingFiles.Length > 0)
            {
                ApplyPatches();
                return;
            }
        }

        if (onPatchingFinishedCallback != null)
        {
            onPatchingFinishedCallback();
        }
    }


    /// <summary>
    /// Opens the updater executable through Application.OpenURL and then quits. The application
    /// ends here and does not go on to any finished callback.
    /// </summary>
    private static void ApplyPatches()
    {
        //Launch the update utility
        Application.OpenURL("OCPatcher.exe");

        // quit out
        Application.Quit();
    }
    #endregion
}
