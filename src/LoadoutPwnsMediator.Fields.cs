using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher;
using strange.extensions.mediation.impl;
using System;
using System.Linq;
using Twitch;
using Twitch.DataContracts;

public partial class LoadoutPwnsMediator
{
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	public TreeViewNode[] pwnNodes;
	[Inject]
	public LoadoutPwns view { get; set; }
}
