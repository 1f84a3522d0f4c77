using strange.extensions.mediation.impl;

public partial class MainMenuBackgroundMediator
{
	/// <summary>
	/// Both properties are injected by StrangeIoC after construction, not set by this code.
	/// </summary>
	[Inject]
	public MainMenuBackground view { get; set; }
	[Inject]
	public SubscribeBackgroundSignal SubscribeBackgroundSignal { get; set; }
}
