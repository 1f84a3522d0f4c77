using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using strange.extensions.mediation.impl;
using UnityEngine;

public partial class CustomGameDialogMediator
{
	[Inject]
	public CustomGameDialog view { get; set; }
}
