/*
 * Wraps one bundle download as an update-queue item. Start moves it from WaitingToBegin to
 * Downloading and hands three callbacks to AssetManager.LoadAssetFile, which later set Bundle,
 * Errored, State and the done flag. Progress goes to the AssetRequestCallback, which scales it
 * into the overall bar.
 */
using System;
using UnityEngine;

internal class AssetManagerDownload : IUpdateQueueItem
{
    /// <summary>
    /// Log and LogError print nothing while this is false.
    /// </summary>
    private static bool SHOW_DEBUG_LOGS = false;

    public string BundleName;
    private DownloadState State;
    public float Progress;

    private AssetBundleRequest BundleRequest;

    private bool isDone;

    public enum DownloadState
    {
        WaitingToBegin = 0,
        Downloading = 1,
        BundleRequest = 2,
        Failed = 3,
        Complete = 4,
    }

    public AssetManagerDownload(string bundleName, bool purgable, int priority, AssetRequestCallback request)
    {
        this.Request = request;
        this.Errored = false;
        this.BundleName = bundleName;
        this.Purgeable = purgable;
        this.Priority = priority;
        this.State = DownloadState.WaitingToBegin;

        // With the 0.1 URI fraction in AssetRequestCallback, this shows 0 overall.
        request.DispatchUriProgress(0.0f);
    }

    public WWW www { get; private set; }
    public AssetBundle Bundle { get; private set; }
    public bool Purgeable { get; private set; }
    public bool Errored { get; private set; }

    public AssetRequestCallback Request { get; private set; }

    public override void Start()
    {
        if(State != DownloadState.WaitingToBegin)
        {
            LogError("Attempted to Start() asset download when it is NOT in the WaitingToBegin state." + Environment.NewLine +
                        " - Asset: " + this.BundleName + Environment.NewLine +
                        " - Current State: " + this.State.ToString());
            return;
        }

        // Marks the URI step finished, 1.0 × 0.1 = 0.1 overall, before the WWW starts.
        this.Request.DispatchUriProgress(1.0f);
        this.State = DownloadState.Downloading;

        string assetName = BundleName + ".unity3d";

        this.www = AssetManager.LoadAssetFile(assetName,
        (string resultAssetName, WWW resultWww) =>
        {
            this.Bundle = resultWww.assetBundle;
            this.State = AssetManagerDownload.DownloadState.Complete;
            isDone = true;
        },
        (string resultAssetName, float resultProgress, WWW resultWww) =>
        {
            // WWW progress p maps to 0.1 + 0.9p overall, so p = 0.5 shows 0.55.
            this.Request.DispatchWWWProgress(resultProgress);
        },
        () =>
        {
            // Failure also sets isDone, so IsDone alone does not tell success from failure; check
            // Errored.
            this.Errored = true;
            isDone = true;
            this.State = AssetManagerDownload.DownloadState.Failed;
        });
    }

    public override bool IsDone()
    {
        return isDone;
    }

    /// <summary>
    /// Disposes the WWW if one was started and marks the item done without setting Errored or
    /// changing State.
    /// </summary>
    public void Cancel()
    {
        if(www != null)
        {
            www.Dispose();
        }
        
        isDone = true;
    }

    /// <summary>
    /// Nothing to poll here; the load callbacks drive completion.
    /// </summary>
    public override void Update()
    {
    }

    private static void Log(string text)
    {
        if(SHOW_DEBUG_LOGS)
        {
            Debug.Log(text);
        }
    }

    private static void LogError(string text)
    {
        if(SHOW_DEBUG_LOGS)
        {
            Debug.LogError(text);
        }
    }
}
