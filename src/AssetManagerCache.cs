/*
 * Caches finished bundle downloads by bundle name, one AssetManagerCacheEntry each, holding the
 * WWW, the bundle taken from it and, once registered, the prefab. An entry enters through
 * AddToCache waiting for a prefab until RegisterPrefab supplies it. Purge then drops purgable,
 * registered entries not on the do-not-purge list, and Destroy unloads every entry's bundle.
 */
using Twitch.Shared;
using System.Collections.Generic;
using System;
using UnityEngine;

internal class AssetManagerCache
{
    private Dictionary<string, AssetManagerCacheEntry> entries = new Dictionary<string, AssetManagerCacheEntry>();
    /// <summary>
    /// Names here survive Purge until ClearDoNotPurgeList; AddToDoNotPurgeList keeps the list free
    /// of duplicates.
    /// </summary>
    private List<string> doNotPurgeList = new List<string>();

    public AssetManagerCache()
    {

    }

    public bool HasWWWCached(string bundleName)
    {
        return entries.ContainsKey(bundleName);
    }

    /// <summary>
    /// Returns null both for an unknown bundle and for a cached one whose prefab is not registered
    /// yet.
    /// </summary>
    public GameObject TryGetPrefab(string bundleName)
    {
        if(!HasWWWCached(bundleName))
        {
            return null;
        }

        AssetManagerCacheEntry entry = entries[bundleName];
        return entry.Prefab;
    }

    public void ClearDoNotPurgeList()
    {
        doNotPurgeList.Clear();
    }

    public void AddToDoNotPurgeList(string bundleId)
    {
        if(!doNotPurgeList.Contains(bundleId))
        {
            doNotPurgeList.Add(bundleId);
        }
    }

    /// <summary>
    /// Only logs when the name was never added; registering clears the entry's waiting flag, which
    /// makes it eligible for Purge.
    /// </summary>
    public void RegisterPrefab(string bundleName, GameObject prefab)
    {
        if(!HasWWWCached(bundleName))
        {
            Debug.LogError("Attempt to register prefab for unknown cached entry. Bundle: " + bundleName);
            return;
        }

        AssetManagerCacheEntry entry = entries[bundleName];
        entry.RegisterPrefab(prefab);

    }

    public AssetManagerCacheEntry GetEntry(string bundleName)
    {
        if(!HasWWWCached(bundleName))
        {
            Debug.LogError("Attempt to fetch an entry that is not cached. Bundle: " + bundleName);
            return null;
        }

        AssetManagerCacheEntry entry = entries[bundleName];
        return entry;
    }

    public AssetManagerCacheEntry AddToCache(string bundleName, WWW completedWWW, bool purgable)
    {
        if(HasWWWCached(bundleName))
        {
            Debug.LogError("Attempt to add duplicate bundle: " + bundleName + " into WWW cache");
        }

        AssetManagerCacheEntry entry = new AssetManagerCacheEntry(bundleName, completedWWW, purgable);
        entries.Add(bundleName, entry);

        return entry;
    }

    /// <summary>
    /// Entries are gathered first and removed in a second loop because removing from the dictionary
    /// while enumerating its Values would break the enumeration. Entries still waiting for a prefab
    /// stay, so a later RegisterPrefab can find them.
    /// </summary>
    public void Purge(bool alsoPurgeWWW)
    {
        List<AssetManagerCacheEntry> toPurge = new List<AssetManagerCacheEntry>();
        foreach(AssetManagerCacheEntry entry in entries.Values)
        {
            if(!entry.Purgable || entry.WaitingForPrefab || doNotPurgeList.Contains(entry.BundleName))
            {
                continue;
            }

            toPurge.Add(entry);
        }

        foreach(AssetManagerCacheEntry entryToPurge in toPurge)
        {
            entries.Remove(entryToPurge.BundleName);
            entryToPurge.Purge(alsoPurgeWWW);
        }
    }

    /// <summary>
    /// Unloads each entry's bundle but leaves the entries in the dictionary.
    /// </summary>
    public void Destroy()
    {
        foreach(AssetManagerCacheEntry entry in entries.Values)
        {
            entry.Destroy();
        }
    }
    
}

public class AssetManagerCacheEntry
{    
    /// <summary>
    /// Filled by the first successful GetAssetBundle and returned from then on.
    /// </summary>
    private AssetBundle decompressedAssetBundle;

    public AssetManagerCacheEntry(string bundleName, WWW completedWWW, bool purgable)
    {
        BundleName = bundleName;
        CompletedWWW = completedWWW;
        Purgable = purgable;

        WaitingForPrefab = true;
    }

    public string BundleName
    {
        get;
        private set;
    }

    public WWW CompletedWWW
    {
        get;
        private set;
    }

    public bool Purgable
    {
        get;
        private set;
    }

    public GameObject Prefab
    {
        get;
        private set;
    }

    public bool WaitingForPrefab
    {
        get;
        private set;
    }

    public void RegisterPrefab(GameObject prefab)
    {
        WaitingForPrefab = false;

        Prefab = prefab;
    }

    /// <summary>
    /// True when the bundle was already taken or the WWW still holds one; == binds tighter than ||,
    /// so the right side reduces to hasCompressed.
    /// </summary>
    public bool HasAssetBundle()
    {
        bool success = true;

        bool hasDecompressed = decompressedAssetBundle != null;
        bool hasCompressed = CompletedWWW != null && CompletedWWW.assetBundle != null;

        return hasDecompressed || hasCompressed == success;
    }

    /// <summary>
    /// Logs and returns null while neither source has a bundle.
    /// </summary>
    public AssetBundle GetAssetBundle()
    {
        if(decompressedAssetBundle == null)
        {
            if(CompletedWWW == null || CompletedWWW.assetBundle == null)
            {
                Debug.LogError("AssetManagerCacheEntry::GetAssetBundle() - The asset bundle is null for: " + BundleName);
            }
            else
            {
                decompressedAssetBundle = CompletedWWW.assetBundle;
            }
        }

        return decompressedAssetBundle;
    }

    public void Purge(bool purgeAllLoadedObjects)
    {
        if(CompletedWWW.assetBundle != null)
        {
            CompletedWWW.assetBundle.Unload(true);
        }

        if(Prefab != null)
        {
            UnityEngine.Object.Destroy(Prefab);
        }
    }

    public void Destroy()
    {
        // Unload exceptions are swallowed so one failing entry does not stop the cache-wide
        // Destroy loop.
        if(CompletedWWW != null && CompletedWWW.assetBundle != null)
        {
            try
            {
                CompletedWWW.assetBundle.Unload(true);
            }
            catch(Exception)
            {
            }
        }
    }
}
