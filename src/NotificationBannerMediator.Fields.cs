using Twitch;

public partial class NotificationBannerMediator
{
	/// <summary>
	/// Set by StrangeIoC injection after construction, not by this class.
	/// </summary>
	[Inject]
	public UI_NotificationBanner view { get; set; }
}
