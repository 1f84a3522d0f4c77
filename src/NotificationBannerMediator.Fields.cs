using Twitch;

public partial class NotificationBannerMediator
{
	[Inject]
	public Navigable view { get; set; }
}
