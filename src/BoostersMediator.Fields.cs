using strange.extensions.mediation.impl;
using Twitch;
using UI;

public partial class BoostersMediator
{
	[Inject]
	public UI_PlayerBoosters view { get; set; }
}
