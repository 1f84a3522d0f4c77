/*
 * Tracks one asynchronous Resources load for a relative path and holds the callers waiting on it.
 * Progress callbacks are combined into one event that Update raises while the load runs. Ready
 * callbacks are stored with their requested format until ProcessCallbacks hands each one a
 * WebTexture from the finished cache.
 */
#pragma warning disable 162
using System;
using System.Collections.Generic;

using UnityEngine;

internal class WebTextureManagerDownload
{
    private struct CallbackPair
    {
        public TextureFormat Format;
        public WebTextureReadyCallback Callback;
    }

    public string RelPath;
    public Uri URI;
    public ResourceRequest resource;
    private List<CallbackPair> callbacks = new List<CallbackPair>();

    public WebTextureManagerDownload(string relPath)
    {
        RelPath = relPath;
        // Everything from the last dot onward is dropped, since Resources paths carry no
        // extension: "Icons/sword.png" loads "Icons/sword", and a path without a dot is used as
        // is.
        int extensionIndex = relPath.LastIndexOf(".");
        string resourcePath = extensionIndex >= 0 ? relPath.Substring(0, extensionIndex) : relPath;
        resource = Resources.LoadAsync(resourcePath);
    }

    public event LoadingProgressCallback OnLoadingProgress;

    public void AddCallbacks(TextureFormat textureFormat, LoadingProgressCallback loadingProgressCallback, WebTextureReadyCallback readyCallback)
    {
        if (loadingProgressCallback != null)
        {
            OnLoadingProgress += loadingProgressCallback;
        }

        if (readyCallback != null)
        {
            CallbackPair callbackPair = new CallbackPair();
            callbackPair.Format = textureFormat;
            callbackPair.Callback = readyCallback;
            callbacks.Add(callbackPair);
        }
    }

    public bool IsDone
    {
        // False while loading and after Destroy clears the request.
        get { return resource != null && resource.isDone; }
    }

    public void Update()
    {
        if (resource != null && !resource.isDone && OnLoadingProgress != null)
        {
            // Progress is only reported before completion; after that the manager builds the cache
            // and calls ProcessCallbacks.
            OnLoadingProgress(ProgressState.LOADING, resource.progress);
        }
    }

    public void ProcessCallbacks(WebTextureCache webTextureCache)
    {
        foreach (CallbackPair callbackPair in callbacks)
        {
            WebTexture webTexture = webTextureCache.GetWebTexture(callbackPair.Format);
            if (webTexture != null && callbackPair.Callback != null)
            {
                callbackPair.Callback(webTexture);
            }
        }
        // Clearing the list keeps a second ProcessCallbacks call from firing the same callbacks
        // again.
        callbacks.Clear();
    }

    public void Destroy()
    {
        callbacks.Clear();
        // After this IsDone is false and Update reports no more progress.
        resource = null;
    }
}
