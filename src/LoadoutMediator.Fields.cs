using strange.extensions.mediation.impl;
using System;
using Twitch;
using UnityEngine;

public partial class LoadoutMediator
{
	[Inject]
	public LoadoutButton currentBtn { get; set; }
	[Inject]
	public Loadout view { get; set; }
}
