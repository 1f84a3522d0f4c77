using strange.extensions.mediation.impl;
using Twitch;
using UI;

public partial class BuffsMediator
{
	[Inject]
	public UI_Buffs view { get; set; }
}
