using strange.extensions.mediation.impl;
using Twitch;
using UI;

public partial class BuffsMediator
{
	[Inject]
	public Navigable view { get; set; }
}
