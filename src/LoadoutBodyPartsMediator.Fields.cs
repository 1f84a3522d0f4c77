using strange.extensions.mediation.impl;
using System;
using System.Linq;
using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class LoadoutBodyPartsMediator
{
	[Inject]
	public TreeViewNode armNode { get; set; }
	public TreeViewNode[] bodyPartNodes;
	[Inject]
	public TreeViewNode chestNode { get; set; }
	[Inject]
	public TreeViewNode handNode { get; set; }
	[Inject]
	public TreeViewNode headNode { get; set; }
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	[Inject]
	public TreeViewNode legNode { get; set; }
	[Inject]
	public LoadoutBodyParts view { get; set; }
}
