/*
 * Builds the weapon tree for one injected slot and dispatches it as a list of top-level weapon
 * entries plus a second list that stays empty. Regular slots list their tree weapons outside the
 * marketplace, priced in coins, with no children. Special and None slots list tier-1 weapons that
 * have nodes, priced in GXP, and BuildWeapon walks each node graph through the two node builders
 * to nest the weapons each node unlocks.
 */
using Twitch;
using strange.extensions.command.impl;
using System.Collections.Generic;
using Twitch.DataContracts.Profile;
using System.Linq;
using System;
using UnityEngine;

public class WeaponTreeRequestDataCommand : WeaponTreeBaseDataCommand 
{
	[Inject]
	public WeaponSlots Slot { get; set; }
	
	[Inject]
	public WeaponTreeHighLevelDataUpdatedSignal WeaponTreeDataUpdatedSignal { get; set; }
	
	public override void Execute() 
	{
		var lockedWeapons = new List<WeaponTreeWeaponNodeVO>();
		var cleanedData = new List<WeaponTreeWeaponNodeVO>();
		// fetch all WeaponDefinitions
		if (!Slot.Equals(WeaponSlots.Special) && !Slot.Equals(WeaponSlots.None))
		{
			// No child entries result here, because BuildWeapon only expands weapons in the
			// Special or None slot.
			var weaponDefs = GlobalGameData.Data.WeaponsByID.Values.Where(o => o.ShowInWeaponTree && o.ShowInMarketplace == false && o.Slot == Slot).ToList();
			foreach (var weaponDef in weaponDefs)
			{
				lockedWeapons.Add(BuildWeapon(weaponDef, true, true, -1, string.Empty, weaponDef.CoinCost));
			}
		}
		// build a Tree for each WeaponDefinition found
		else
		{
			var weaponDefs = GlobalGameData.Data.WeaponsByID.Values.Where(o => o.ShowInWeaponTree && o.Slot == Slot && o.Tier == 1).ToList();
			foreach (var weaponDef in weaponDefs)
			{
				// Weapons without nodes are skipped in this branch, so every root entry here has a
				// tree to expand.
				if (weaponDef.Nodes.Count > 0) {
					lockedWeapons.Add(BuildWeapon(weaponDef, true, true, -1, string.Empty, weaponDef.GXPCost));
				}
			}
		}
		
		WeaponTreeDataUpdatedSignal.Dispatch(lockedWeapons, cleanedData);
	}
	
	private WeaponTreeWeaponNodeVO BuildWeapon(WeaponDefinition weaponDef, bool researchable, bool buyable, short weaponNodeId, string parentWeaponNodeId, int cost)
	{
		var weaponVO = CreateVOWithoutChildren(weaponDef, researchable, buyable, weaponNodeId, parentWeaponNodeId, cost);
		var ownedWeapon = ProfileService.GetWeapon(weaponDef.Id);
		
		if (weaponDef.Nodes.Count > 0) {
			if (weaponDef.Slot == WeaponSlots.Special || weaponDef.Slot == WeaponSlots.None)
			{
				// The first entry of Nodes is taken as the head; when it has no children, the
				// weapons it unlocks become this weapon's children, otherwise the walk starts from
				// its children.
				var headNode = weaponDef.Nodes.ElementAt(0).Value;
				if (headNode.ChildIds.Count <= 0)
				{
					weaponVO.Children.AddRange(buildWeaponFromHeadNode(headNode, weaponDef, ownedWeapon));
				}
				else
				{
					weaponVO.Children.AddRange(BuildWeaponsFromChildNode(headNode, weaponDef, ownedWeapon));
				}
			}
		}
		
		return weaponVO;
	}
	
	private List<WeaponTreeWeaponNodeVO> BuildWeaponsFromChildNode(
		WeaponNodeDefinition parentNode,
		WeaponDefinition weaponDef,
		Weapon ownedWeapon)
	{
		var nodeVos = new List<WeaponTreeWeaponNodeVO>();
		
		// Every descendant is flattened into one list: for head H with child A whose child is B,
		// A's unlocked weapons come first, then B's, all as siblings.
		foreach (var nodeId in parentNode.ChildIds)
		{
			WeaponNodeDefinition node = null;
			if (weaponDef.Nodes.TryGetValue(nodeId, out node))
			{
				foreach (var weaponId in node.UnlockedWeaponIds)
				{
					var unlockedWeaponDef = GlobalGameData.Data.GetWeaponByID(weaponId);
					if (unlockedWeaponDef.ShowInWeaponTree)
					{
						WeaponNode openedParentWeaponNode = null;
						var researchable = false;
						// Researchable when the player's copy of this weapon holds the parent
						// node; buyable when it holds this node, which also switches the cost from
						// WXP to coins.
						if (ownedWeapon != null && ownedWeapon.Nodes.TryGetValue(parentNode.Id, out openedParentWeaponNode))
						{
							researchable = openedParentWeaponNode != null;
						}
						var buyable = ownedWeapon != null && ownedWeapon.Nodes.ContainsKey(node.Id) ? true : false;
						var cost = buyable ? node.CoinCost : node.WXPCost;
						var weaponNodeVo = BuildWeapon(unlockedWeaponDef, researchable, buyable, node.Id, weaponDef.Id, cost);
						
						nodeVos.Add(weaponNodeVo);
					}
				}
				nodeVos.AddRange(BuildWeaponsFromChildNode(node, weaponDef, ownedWeapon));
				
			}
		}
		return nodeVos;
	}
	
	private List<WeaponTreeWeaponNodeVO> buildWeaponFromHeadNode(
		WeaponNodeDefinition parentNode, 
		WeaponDefinition weaponDef, 
		Weapon ownedWeapon)
	{
		var nodeVos = new List<WeaponTreeWeaponNodeVO>();
		
		WeaponNodeDefinition node = null;
		if (weaponDef.Nodes.TryGetValue(parentNode.Id, out node))
		{
			foreach (var weaponId in node.UnlockedWeaponIds)
			{
				var unlockedWeaponDef = GlobalGameData.Data.GetWeaponByID(weaponId);
				if (unlockedWeaponDef.ShowInWeaponTree)
				{
					var researchable = false;
					// Unlike child nodes, both flags here depend only on owning the weapon, and
					// ownership selects the WXP cost rather than the coin cost.
					if (ownedWeapon != null) 
					{
						researchable = true;
					}
					
					var buyable = ownedWeapon != null ? true : false;
					var cost = buyable ? node.WXPCost : node.CoinCost;
					var weaponNodeVo = BuildWeapon(unlockedWeaponDef, researchable, buyable, node.Id, weaponDef.Id, cost);
					
					nodeVos.Add(weaponNodeVo);
				}
			}
		}
		
		return nodeVos;
	}
}
