using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Views;
using strange.extensions.mediation.impl;

public partial class LoadingOverlayMediator
{
	/// <summary>
	/// The signals and the view are set by injection after construction. Use them only once
	/// injection has run.
	/// </summary>
	[Inject]
	public Twitch.Client.Shared.Signals.LoadingOverlay.LoadingOverlayBackgroundSignal LoadingOverlayBackgroundSignal { get; set; }
	[Inject]
	public Twitch.Client.Shared.Signals.LoadingOverlay.LoadingOverlayFadeInSignal LoadingOverlayFadeInSignal { get; set; }
	[Inject]
	public Twitch.Client.Shared.Signals.LoadingOverlay.LoadingOverlayHideSignal LoadingOverlayHideSignal { get; set; }
	[Inject]
	public Twitch.Client.Shared.Signals.LoadingOverlay.LoadingOverlayHintSignal LoadingOverlayHintSignal { get; set; }
	[Inject]
	public Twitch.Client.Shared.Signals.LoadingOverlay.LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }
	[Inject]
	public Twitch.Client.Shared.Signals.LoadingOverlay.LoadingOverlayShowLogoSignal LoadingOverlayShowLogoSignal { get; set; }
	[Inject]
	public Twitch.Client.Shared.Signals.LoadingOverlay.LoadingOverlayShowMapLoadingSignal LoadingOverlayShowMapLoadingSignal { get; set; }
	[Inject]
	public LoadingOverlay view { get; set; }
}
