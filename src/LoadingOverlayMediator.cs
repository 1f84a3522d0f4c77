/*
 * Connects the loading overlay view to application signals. OnRegister subscribes view methods and
 * SetData to those signals and forwards the view's fade-in-complete signal outward. OnRemove
 * unsubscribes the same set, so a removed view stops getting dispatches.
 */
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Views;
using strange.extensions.mediation.impl;

/// <summary>
/// Mediator for the loading overlay.
/// </summary>
public partial class LoadingOverlayMediator : Mediator
{
    /// <summary>
    /// Called when registered.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();
        LoadingOverlayHintSignal.AddListener(view.ShowHint);
        LoadingOverlayHideSignal.AddListener(view.Hide);
        LoadingOverlayBackgroundSignal.AddListener(view.SetBackground);
        LoadingOverlayShowLogoSignal.AddListener(view.ShowLogo);
        LoadingOverlaySetDataSignal.AddListener(SetData);

        // The view dispatches this when its alpha first reaches 1, or when FadeIn is called while
        // it is already fading in.
        view.OverlayFadeInCompleteSignal.AddListener(LoadingOverlayFadeInSignal.Dispatch);

        // Lays out map loading over the logo
        LoadingOverlayShowMapLoadingSignal.AddListener(view.ShowMapLogo);
    }

    /// <summary>
    /// Applies only the fields that are set. Null labels, a null header or a NaN percentage leave
    /// the view's current values unchanged.
    /// </summary>
    private void SetData(LoadingOverlayData data)
    {
        
        // Both labels are required because SetLabels trims each one. SetLabels also starts the
        // fade-in and disables UI camera input.
        if (data.LargeLabel != null && data.SmallLabel != null)
        {
            view.SetLabels(data.LargeLabel, data.SmallLabel, data.DebugLabel);
        }

        if (data.Header != null)
        {
            view.SetHeader(data.Header);
        }

        if (!float.IsNaN(data.Percentage))
        {
            view.SetPercentage(data.Percentage);
        }
    }

    /// <summary>
    /// Called when removed.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        LoadingOverlayHintSignal.RemoveListener(view.ShowHint);
        LoadingOverlayHideSignal.RemoveListener(view.Hide);
        LoadingOverlayBackgroundSignal.RemoveListener(view.SetBackground);
        LoadingOverlayShowLogoSignal.RemoveListener(view.ShowLogo);
        LoadingOverlaySetDataSignal.RemoveListener(SetData);

        view.OverlayFadeInCompleteSignal.RemoveListener(LoadingOverlayFadeInSignal.Dispatch);

        LoadingOverlayShowMapLoadingSignal.RemoveListener(view.ShowMapLogo);
    }
}
