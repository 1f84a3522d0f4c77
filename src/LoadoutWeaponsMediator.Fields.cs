using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;

public partial class LoadoutWeaponsMediator
{
	[Inject]
	public TreeViewNode grenadeNode { get; set; }
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	[Inject]
	public TreeViewNode meleeNode { get; set; }
	[Inject]
	public TreeViewNode primaryNode { get; set; }
	[Inject]
	public TreeViewNode secondaryNode { get; set; }
	[Inject]
	public LoadoutWeapons view { get; set; }
	public TreeViewNode[] weaponNodes;
}
