using strange.extensions.mediation.impl;
using Twitch;
using UI;

public partial class BoostersMediator
{
	[Inject]
	public Navigable view { get; set; }
}
