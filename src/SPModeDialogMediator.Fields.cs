using System;
using System.Collections.Generic;
using System.Linq;
using Twitch.Client.Shared.Model;
using UnityEngine;

public partial class SPModeDialogMediator
{
	[Inject]
	public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal { get; set; }
	[Inject]
	public SPModeDialog view { get; set; }
}
