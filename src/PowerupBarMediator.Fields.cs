using Twitch;

public partial class PowerupBarMediator
{
	[Inject]
	public Navigable view { get; set; }
}
