/*
 * Builds a bot-owned weapon from PlayerWeaponData by copying its mods and unlocked nodes and
 * looking up its definition by ID. It then wires AugmentedWeaponSettings to an augment collector
 * that gathers augments from the unlocked nodes, the attached mods, the owning bot's skills and
 * its active buffs. LocalBotWeapon_AiInfo pairs a weapon with a slot, which defaults to the
 * primary slot.
 */
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using ZALDATEC;

public class LocalBotWeapon_AiInfo
{
	public LocalBotWeapon weapon;
	public WeaponSlots	slot = WeaponSlots.PrimaryWeapon;
}

public partial class LocalBotWeapon
{
    public WeaponDefinition BaseDefinition { get; private set; }

    public LocalBotWeapon(GameObject weaponGO, LocalBotPlayer remotePlayer, PlayerWeaponData weaponData)
    {
        this.localBotPlayer    = remotePlayer;
        // The definition is looked up once, and WeaponId and Name are both read from it.
        this.BaseDefinition    = GlobalGameData.Data.GetWeaponByID(weaponData.WeaponID);
        this.AttachedMods      = new Dictionary<WeaponModCategory, string>();

        // The mods and nodes are copied into new collections, so later changes to weaponData do
        // not affect this weapon.
        foreach (var kvp in weaponData.Mods)
        {
            this.AttachedMods.Add(kvp.Key, kvp.Value);
        }

        this.UnlockedNodes = new List<short>();

        foreach (var node in weaponData.UnlockedNodes)
        {
            this.UnlockedNodes.Add(node);
        }

        // The collector is passed as a delegate, so whenever the settings invoke it, it reads the
        // bot's skills and buffs as they are at that moment.
        Settings = new AugmentedWeaponSettings(() => BaseDefinition, CollectWeaponAugments, remotePlayer.EvaluateGameStateCondition);
        Settings.ResetAugmentCache();

        WeaponGO = weaponGO;

        WeaponFx = WeaponGO.GetComponent<WeaponFx>();
    }

    public AugmentedWeaponSettings Settings { get; private set; }

    public Dictionary<WeaponModCategory, string> AttachedMods { get; private set; }
    public List<short> UnlockedNodes { get; private set; }

    public GameObject WeaponGO { get; private set; }

    public string WeaponId { get { return BaseDefinition.Id; } }

    public string Name { get { return BaseDefinition.Name; } }

    public void GatherAugments(AugmentCache augments)
    {
        foreach (var node in this.UnlockedNodes)
        {
            // Each unlocked node is an index into the definition's Nodes, and each mod value is a
            // key into its Mods.
            var def = BaseDefinition.Nodes[node];

            foreach (var aug in def.Augments)
            {
                augments.Add(aug.StatHash, aug);
            }
        }

        foreach (var kvp in this.AttachedMods)
        {
            var mod = BaseDefinition.Mods[kvp.Value];

            foreach (var aug in mod.Augments)
            {
                augments.Add(aug.StatHash, aug);
            }
        }
    }

    private void CollectWeaponAugments(AugmentCache augments)
    {
        GatherAugments(augments);

        for (var i = 0; i < localBotPlayer.Skills.Count; i++)
        {
            var skillID = localBotPlayer.Skills[i];

            // Skill entries holding 0 are skipped and never looked up.
            if (skillID == 0)
            {
                continue;
            }

            var skillDef = GlobalGameData.Data.GetSkill(skillID);

            foreach (var aug in skillDef.Augments)
            {
                augments.Add(aug.StatHash, aug);
            }
        }

        // Each active buff's key is used as the ID for the buff lookup.
        foreach (var p in localBotPlayer.Buffs.ActiveBuffs)
        {
            var buffDef = GlobalGameData.Data.GetBuff(p.Key);

            foreach (var aug in buffDef.Augments)
            {
                augments.Add(aug.StatHash, aug);
            }
        }
    }
}
