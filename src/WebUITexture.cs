/*
 * An NGUI texture that fills itself with a web image fetched through WebTextureManager. Progress
 * callbacks are re-broadcast on LoadingProgressSignal. When the image arrives, OnLoad runs the
 * optional caller callback, assigns the texture and dispatches ImageLoadedSignal. SetLoadingImage
 * can show a placeholder in the meantime.
 */
using UnityEngine;
using strange.extensions.signal.impl;

[ExecuteInEditMode, AddComponentMenu("NGUI/UI/WebTexture")]
public partial class WebUITexture :  UITexture 
{
    public Signal ImageLoadedSignal;
    public Signal<ProgressState, float> LoadingProgressSignal;

    public WebUITexture() 
    {
        ImageLoadedSignal = new Signal();
        LoadingProgressSignal = new Signal<ProgressState, float>();
    }

    public void SetLoadingImage()
    {
        mainTexture = PrefabSingletonBehaviour<LoadingIndicatorTextureManager>.Instance.Texture;
    }

    public void LoadImage(string imagePath)
    {
        WebTextureManager.GetWebTexture(imagePath, LoadingProgressCallback, OnLoad);
    }

    public void LoadImage(string imagePath, System.Action onLoad)
    {
        this.onLoad = onLoad;
        // Only this queued overload keeps the request handle, so ManualDisable and ManualReEnable
        // affect only loads started here.
        webTextureRequest = WebTextureManager.GetWebTextureQueued(imagePath, LoadingProgressCallback, OnLoad);
    }

    private void LoadingProgressCallback(ProgressState bundleState, float progress)
    {
        LoadingProgressSignal.Dispatch(bundleState, progress);
    }

    public void ManualDisable()
    {
        if (webTextureRequest != null)
        {
            webTextureRequest.cancelled = true;
        }
    }

    public void ManualReEnable()
    {
        if (webTextureRequest != null)
        {
            webTextureRequest.cancelled = false;
        }
    }

    void OnLoad(WebTexture webTexture)
    {
        if (this == null)
        {
            //abort if this object is already destroyed (shouldn't really happen, but on resuming screens can).
            return;
        }

        // The caller's callback runs before the texture is assigned, so it still sees the previous
        // mainTexture.
        if (onLoad != null)
        {
            onLoad.Invoke();
        }

        mainTexture = webTexture.Image;
        // Clamp stops edge pixels from repeating across the opposite border when the image is
        // scaled.
        mainTexture.wrapMode = TextureWrapMode.Clamp;
        ImageLoadedSignal.Dispatch();
    }
}
