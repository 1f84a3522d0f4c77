/*
 * Builds the mid-level tree for one owned weapon: a root entry carrying the weapon's XP, whose
 * Head is a recursive copy of the node graph starting at the first node. Each node records whether
 * it was researched and purchased, which image to show and, for level nodes, a running level
 * number; unowned weapons only log a warning.
 */
using System;
using System.Linq;
using strange.extensions.command.impl;
using Twitch;
using Twitch.DataContracts.Profile;

public class WeaponTreeRequestMidLevelDataCommand : WeaponTreeBaseDataCommand
{
	[Inject]
	public WeaponTreeMidLevelDataUpdatedSignal WeaponTreeMidLevelDataUpdatedSignal { get; set; }
	
	[Inject]
	public string ID{ get; set; }
	
	public override void Execute()
	{
		var weapon = ProfileService.GetWeapon(ID);
		if (weapon != null) {
			var weaponDef = GlobalGameData.Data.GetWeaponByID(ID);
			var vo = CreateVOWithoutChildren(weaponDef, true, true, -1, string.Empty, 0);
			vo.WXP = weapon.XP;
			
			if (weaponDef.Nodes.Count > 0) {
				var headNodeDef = weaponDef.Nodes.ElementAt(0).Value;
				// The head starts researchable and at InitialLevel + 1, e.g. 3 for an initial
				// level of 2.
				var headNodeVO = GetVO(weapon, weaponDef, headNodeDef, weaponDef.InitialLevel+1, true);
				vo.Head = headNodeVO;
			}
			
			this.WeaponTreeMidLevelDataUpdatedSignal.Dispatch(vo);
		}
		else {
			UnityEngine.Debug.LogWarning("Failed to load Mid Level Weapon Tree Data for weapon with id: " + ID  +" Does the player own this weapon?");
		}
	}
	
	private WeaponTreeMidLevelNodeVO GetVO(Weapon weapon, WeaponDefinition weaponDef, WeaponNodeDefinition nodeDef, int level, bool prevNodeResearched)
	{
		WeaponNode containedNode = null;
		WeaponTreeMidLevelNodeVO vo = new WeaponTreeMidLevelNodeVO();
		
		vo.Purchased = false;
		// Researched means the player's weapon holds this node; purchased starts from its Unlocked
		// flag, but a weapon-unlock node instead checks ownership of its single unlocked weapon.
		if (weapon.Nodes.TryGetValue(nodeDef.Id, out containedNode))
		{
			vo.Purchased = containedNode.Unlocked;
			
			//a weapon unlock node counts as purchased if the player owns the unlocked weapon
			if (nodeDef.NodeType.Equals(WeaponNodeTypes.WeaponUnlock))
			{
				if(nodeDef.UnlockedWeaponIds.Count == 1)
				{
					vo.Purchased = ProfileManager.Profile.Weapons.GetOwnedWeapon(nodeDef.UnlockedWeaponIds[0]) != null;
				}
				else
				{
					UnityEngine.Debug.LogError("Unlocked weapon ids for weaponId: " + weaponDef.Id + " node id: " + nodeDef.Id + " for node has " + nodeDef.UnlockedWeaponIds.Count);
				}
			}
		}
		
		vo.Researchable = prevNodeResearched;
		vo.Researched = containedNode != null;
		
		vo.WXPCost = nodeDef.WXPCost;
		vo.CoinCost = nodeDef.CoinCost;
		// The locked icon is shown until purchased, unless no locked icon is defined.
		vo.ImageUrl = (vo.Purchased || nodeDef.LockedIconImage == null) ? nodeDef.IconImage : nodeDef.LockedIconImage;
		vo.NodeType = nodeDef.NodeType;
		vo.NodeId = nodeDef.Id;
		vo.NodeWeaponId = nodeDef.WeaponId;
		//if this is a level intensity boost increment level and pass to next node
		if (nodeDef.NodeType.Equals(WeaponNodeTypes.Level)) 
		{
			// Post-increment: this node keeps the current value and its children get the next, so
			// with level 3 a level node shows 3 and children start at 4; other node types pass 3
			// unchanged.
			vo.Level = level++;
		}
		else if (nodeDef.NodeType.Equals(WeaponNodeTypes.WeaponUnlock))
		{	
			if(nodeDef.UnlockedWeaponIds.Count == 1)
			{
				vo.UnlockedWeaponId = nodeDef.UnlockedWeaponIds[0];
			}
			else
			{
				UnityEngine.Debug.LogError("NodeDef for WeaponUnlock has " + nodeDef.UnlockedWeaponIds.Count + " unlackable weapon Ids");
			}
		}
		else if (nodeDef.NodeType.Equals(WeaponNodeTypes.SkinUnlock))
		{	
			if(nodeDef.UnlockedModIds.Count == 1)
			{
				vo.UnlockedModId = nodeDef.UnlockedModIds[0];
			}
			else
			{
				UnityEngine.Debug.LogError("NodeDef for WeaponUnlock has " + nodeDef.UnlockedWeaponIds.Count + " unlackable weapon Ids");
			}
		}
		
		foreach(var childId in nodeDef.ChildIds)
		{
			WeaponNodeDefinition childNodeDef = null;
			if (weaponDef.Nodes.TryGetValue(childId, out childNodeDef))
			{
				// A child is researchable only when this node was researched.
				vo.Children.Add(GetVO(weapon, weaponDef, childNodeDef, level, vo.Researched));
			}
		}
		
		return vo;
	}
}
