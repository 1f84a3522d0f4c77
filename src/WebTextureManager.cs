/*
 * Static coordinator for loading textures by relative path. GetWebTexture serves a WebTexture from
 * the cache at once, joins an in-flight WebTextureManagerDownload for the same path, or starts a
 * new one. Update, called repeatedly, starts queued requests one at a time and advances downloads.
 * It turns finished downloads into WebTextureCache entries and fires their callbacks. About once a
 * second it ages each cache and flushes caches that have no users. Queued requests are a throttled
 * entry point that ends in the same GetWebTexture path.
 */
#pragma warning disable 162
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class WebTextureManager
{
    /// <summary>
    /// With a limit of 0 the check in Update holds for any non-negative total, so
    /// FlushUnusedTextures runs on every cache pass.
    /// </summary>
    private const int MAX_ALLOCATED_TEXTURE_MEMORY_BYTES = 0;
    private const float CHECK_CLEAR_CACHE_SECONDS = 1.0F;
    /// <summary>
    /// At most this many queued requests are in flight at once.
    /// </summary>
    private const int NUM_QUEUED_REQUESTS = 1;

    public class QueuedWebTextureRequest
    {
        public string path;
        public LoadingProgressCallback progressCallback;
        public WebTextureReadyCallback readyCallback;
        public bool cancelled;
        private bool _isComplete;

        public QueuedWebTextureRequest(string path, LoadingProgressCallback progressCallback, WebTextureReadyCallback readyCallback)
        {
            this.path = path;
            this.progressCallback = progressCallback;
            this.readyCallback = readyCallback;
            // This extra handler marks the request complete when its ready callback fires, letting
            // UpdateWebTextureQueue drop it from pendingRequests.
            this.readyCallback += texture =>
            {
                _isComplete = true;
            };
        }

        public bool isComplete
        {
            get { return _isComplete; }
        }
    }

    /// <summary>
    /// Keyed by relative path, the same key used by cache below, so GetWebTexture can check both
    /// for one path.
    /// </summary>
    private static Dictionary<string, WebTextureManagerDownload> activeDownloads = new Dictionary<string, WebTextureManagerDownload>();
    private static Dictionary<string, WebTextureCache> cache = new Dictionary<string, WebTextureCache>();
    private static float secondsUntilCheckCache = CHECK_CLEAR_CACHE_SECONDS;
    private static List<QueuedWebTextureRequest> queuedRequests = new List<QueuedWebTextureRequest>();
    /// <summary>
    /// Requests already passed to GetWebTexture that still count against NUM_QUEUED_REQUESTS.
    /// </summary>
    private static List<QueuedWebTextureRequest> pendingRequests = new List<QueuedWebTextureRequest>();

    public static Dictionary<string, WebTextureCache> Cache
    {
        get { return cache; }
    }

    public static void Update()
    {
        UpdateWebTextureQueue();

        // Finished paths are collected and removed after the loop because activeDownloads cannot
        // be modified while it is being enumerated.
        List<string> completedDownloads = new List<string>();
        foreach (WebTextureManagerDownload download in activeDownloads.Values)
        {
            download.Update();
            if (download.IsDone)
            {
                if (download.resource == null)
                {
                    Debug.LogError("WebTextureMananger download failed: " + download.resource);
                    download.Destroy();
                    completedDownloads.Add(download.RelPath);
                    // The failed download is removed with the finished ones after the loop.
                    continue;
                }

                // If the path is already cached this new cache is not stored, but the waiting
                // callbacks are still served from it.
                WebTextureCache newCache = new WebTextureCache(download.RelPath, download.resource);
                if (!cache.ContainsKey(download.RelPath))
                {
                    cache.Add(download.RelPath, newCache);
                }

                // Each waiting callback gets its own WebTexture in its requested format, raising
                // that format's usage count in the cache.
                download.ProcessCallbacks(newCache);
                download.Destroy();

                if (completedDownloads.Contains(download.RelPath))
                {
                    Debug.LogWarning("Attempting to add existing relative path into completed downloads: " + download.RelPath);
                }
                else
                {
                    completedDownloads.Add(download.RelPath);
                }
            }
        }

        foreach (string relPath in completedDownloads)
        {
            activeDownloads.Remove(relPath);
        }

        // Only check the cache every so often
        secondsUntilCheckCache -= Time.deltaTime;
        // At 60 fps deltaTime is about 0.0167, so the countdown from 1.0 reaches zero after
        // roughly 60 frames and the cache pass runs.
        if (secondsUntilCheckCache > 0.0F)
        {
            return;
        }
        secondsUntilCheckCache = CHECK_CLEAR_CACHE_SECONDS;

        int allocatedBytes = 0;
        foreach (WebTextureCache webTextureCache in cache.Values)
        {
            // Each cache ages its formats with no users and unloads up to four that have stayed
            // unused for 60 seconds.
            webTextureCache.Update();
            allocatedBytes += webTextureCache.CalculateGPUSizeBytes();
        }

        if (allocatedBytes >= MAX_ALLOCATED_TEXTURE_MEMORY_BYTES)
        {
            FlushUnusedTextures();
        }
    }

    public static void FlushUnusedTextures()
    {
        List<string> unusedPaths = new List<string>();
        foreach (KeyValuePair<string, WebTextureCache> pair in cache)
        {
            WebTextureCache webTextureCache = pair.Value;
            // UsageCount sums over every format, so a cache is only removed when no format has a
            // live WebTexture; removal happens in a second loop to avoid changing the dictionary
            // during enumeration.
            if (webTextureCache.UsageCount == 0)
            {
                unusedPaths.Add(pair.Key);
            }
        }

        foreach (string relPath in unusedPaths)
        {
            WebTextureCache unusedCache = null;
            if (!cache.TryGetValue(relPath, out unusedCache))
            {
                continue;
            }
            // Destroy unloads the expanded textures and the loaded asset before the entry is
            // dropped, so a later request for this path loads it again.
            unusedCache.Destroy();
            cache.Remove(relPath);
        }
    }

    public static string LocaleSpecificImageFolder
    {
        get
        {
            // One known image decides the folder: if it is missing for the current locale, every
            // image comes from the default locale's folder.
            if (Resources.Load("GameImages/LocdImages/" + LocDataManager.Locale + "/intro-screen-01") != null)
            {
                return "GameImages/LocdImages/" + LocDataManager.Locale + "/";
            }
            return "GameImages/LocdImages/" + LocDataManager.DefaultLocale + "/";
        }
    }

    public static void GetLocaleSpecificWebTexture(string relativePath, TextureFormat textureFormat, LoadingProgressCallback progressCallback, WebTextureReadyCallback webTextureReady)
    {
        GetWebTexture(LocaleSpecificImageFolder + relativePath, textureFormat, progressCallback, webTextureReady);
    }

    public static void GetLocaleSpecificWebTexture(string relativePath, LoadingProgressCallback progressCallback, WebTextureReadyCallback webTextureReady)
    {
        GetLocaleSpecificWebTexture(relativePath, TextureFormat.ARGB32, progressCallback, webTextureReady);
    }

    public static void GetWebTexture(string relativePath, LoadingProgressCallback progressCallback, WebTextureReadyCallback webTextureReady)
    {
        GetWebTexture(relativePath, TextureFormat.ARGB32, progressCallback, webTextureReady);
    }

    /// <summary>
    /// Inserting at index 0 while the queue is walked from the end makes the oldest request start
    /// first.
    /// </summary>
    public static QueuedWebTextureRequest GetWebTextureQueued(string relativePath, LoadingProgressCallback progressCallback, WebTextureReadyCallback webTextureReady)
    {
        QueuedWebTextureRequest request = new QueuedWebTextureRequest(relativePath, progressCallback, webTextureReady);
        queuedRequests.Insert(0, request);
        return request;
    }

    private static void UpdateWebTextureQueue()
    {
        // Finished or failed requests are dropped first, freeing slots before new ones are started.
        for (int i = pendingRequests.Count - 1; i >= 0; i--)
        {
            // Leaving activeDownloads also drops a request, since a path is removed from it once
            // its download ends.
            if (pendingRequests[i].isComplete || string.IsNullOrEmpty(pendingRequests[i].path) || !activeDownloads.ContainsKey(pendingRequests[i].path))
            {
                pendingRequests.RemoveAt(i);
            }
        }

        // Walking backwards keeps indices valid while items are removed; cancelled requests are
        // skipped and stay in the queue.
        for (int i = queuedRequests.Count - 1; i >= 0; i--)
        {
            if (queuedRequests[i].cancelled)
            {
                continue;
            }

            // With a limit of one, the first eligible request found starts, and the others wait
            // for a later Update.
            if (pendingRequests.Count < NUM_QUEUED_REQUESTS)
            {
                pendingRequests.Add(queuedRequests[i]);
                // This overload loads the texture as ARGB32.
                GetWebTexture(queuedRequests[i].path, queuedRequests[i].progressCallback, queuedRequests[i].readyCallback);
                queuedRequests.RemoveAt(i);
            }
        }
    }

    public static void GetWebTexture(string relativePath, TextureFormat textureFormat, LoadingProgressCallback progressCallback, WebTextureReadyCallback webTextureReady)
    {
        // Null or empty paths are ignored, and no callback fires for them.
        if (string.IsNullOrEmpty(relativePath))
        {
            return;
        }

        // Already loaded
        WebTextureCache webTextureCache = null;
        if (cache.TryGetValue(relativePath, out webTextureCache))
        {
            if (progressCallback != null)
            {
                // A cached path reports full progress immediately.
                progressCallback(ProgressState.LOADING, 1.0F);
            }
            if (webTextureReady != null)
            {
                // A WebTexture is only created when there is a ready callback, so a progress-only
                // call adds no usage.
                WebTexture webTexture = webTextureCache.GetWebTexture(textureFormat);
                webTextureReady(webTexture);
            }
            return;
        }

        // Already loading
        WebTextureManagerDownload existingDownload = null;
        if (activeDownloads.TryGetValue(relativePath, out existingDownload))
        {
            // A later caller for the same path joins the existing download with its own requested
            // format.
            existingDownload.AddCallbacks(textureFormat, progressCallback, webTextureReady);
            return;
        }

        WebTextureManagerDownload download = new WebTextureManagerDownload(relativePath);
        download.AddCallbacks(textureFormat, progressCallback, webTextureReady);
        activeDownloads.Add(relativePath, download);
    }

    public static List<WebTextureCache> DEBUG_ListExistingTextures()
    {
        return cache.Values.ToList();
    }
}
