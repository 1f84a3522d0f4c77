using Twitch;

public partial class PowerupBarMediator
{
	/// <summary>
	/// Set by StrangeIoC after construction, so it is null inside a constructor.
	/// </summary>
	[Inject]
	public UI_PowerupBar view { get; set; }
}
