/*
 * Builds another player's weapon from server data and supplies its stat augments. The constructor
 * copies the mods and unlocked node ids into new collections. It then gives
 * AugmentedWeaponSettings a definition getter, CollectWeaponAugments as the augment source and the
 * player's condition check. CollectWeaponAugments gathers node and mod augments, then adds those
 * from the player's skills and active buffs.
 */
using UnityEngine;
using System.Collections.Generic;
 
using Twitch;
 
public partial class RemotePlayerWeapon
{
	public WeaponDefinition BaseDefinition { get; private set; }
	public AugmentedWeaponSettings Settings { get; private set; }
	public Dictionary<WeaponModCategory, string> AttachedMods { get; private set; }
	public List<short> UnlockedNodes { get; private set; }

	public GameObject WeaponGO { get; private set; }
	public string WeaponId { get { return BaseDefinition.Id; } }
	public string Name { get { return BaseDefinition.Name; } }
	
	public RemotePlayerWeapon(GameObject weaponGO, RemotePlayer remotePlayer, Twitch.DataContracts.GameServer.PlayerWeaponData weaponData)
	{
		this.remotePlayer = remotePlayer;
		BaseDefinition = GlobalGameData.Data.GetWeaponByID(weaponData.WeaponID);

		// Load attached weapon mods
		AttachedMods = new Dictionary<WeaponModCategory, string>();
		foreach(var attachedMod in weaponData.Mods)
		{
			// Dictionary.Add throws if the same mod category appears twice in weaponData.Mods.
			AttachedMods.Add(attachedMod.Key, attachedMod.Value);
		}
		
		//Load unlocked nodes
		UnlockedNodes = new List<short>();
		foreach(var unlockedNode in weaponData.UnlockedNodes)
		{
			UnlockedNodes.Add(unlockedNode);
		}

		Settings = new AugmentedWeaponSettings(
			() => BaseDefinition,
			CollectWeaponAugments,
			remotePlayer.EvaluateGameStateCondition);
		Settings.ResetAugmentCache();
		
		WeaponGO = weaponGO;
		WeaponFx = WeaponGO.GetComponent<WeaponFx>();
	}
	
	public void GatherAugments(AugmentCache augments)
	{
		// Look at all the unlocked nodes for this weapon
		foreach(var nodeId in UnlockedNodes)
		{
			// Node ids index BaseDefinition.Nodes directly, so each unlocked id must exist in the
			// definition.
			var node = BaseDefinition.Nodes[nodeId];
			foreach(var augment in node.Augments)
			{
				augments.Add(augment.StatHash, augment);
			}
		}
		
		// Look at every attached mod, for this weapon
		foreach(var kvp in AttachedMods)
		{
			// Mod lookup is by the attached mod's id string, not its category.
			var modDef = BaseDefinition.Mods[kvp.Value];
			foreach(var augment in modDef.Augments)
			{
				augments.Add(augment.StatHash, augment);
			}
		}
	}

	private void CollectWeaponAugments(AugmentCache augments)
	{
		GatherAugments(augments);

		// Add skill augments 
		foreach(short skillId in remotePlayer.Skills)
		{
			// A skill id of 0 is skipped and never looked up.
			if(skillId != 0)
			{
				var skillDef = GlobalGameData.Data.GetSkill(skillId);
				foreach(var augment in skillDef.Augments)
				{
					augments.Add(augment.StatHash, augment);
				}
			}
		}

		// Add buff augments
		foreach(var kvp in remotePlayer.Buffs.ActiveBuffs)
		{
			// Only buff ids (the dictionary keys) are used; the timing fields of each PlayerBuff
			// play no part here.
			var buffDef = GlobalGameData.Data.GetBuff(kvp.Key);
			foreach(var augment in buffDef.Augments)
			{
				augments.Add(augment.StatHash, augment);
			}
		}
	}
}
