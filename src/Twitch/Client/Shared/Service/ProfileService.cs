/*
 * Implements IProfileService, bound across contexts through the StrangeIoC Implements attribute,
 * by forwarding equip, research and unlock requests to the static ProfileManager along with the
 * caller's ReturnCode callback. Ownership checks and weapon lookups read
 * ProfileManager.Profile.Weapons at call time, so their results follow whatever profile
 * ProfileManager holds then. The private helpers compute a weapon level, a fixed repair cost, buff
 * text lines and an image path.
 */
using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using strange.extensions.injector.api;
namespace Twitch.Client.Shared.Service
{
	[Implements(typeof(IProfileService),InjectionBindingScope.CROSS_CONTEXT)]
	public class ProfileService : IProfileService
	{		
		public ProfileService()
		{

		}

		public void EquipWeapon(string ID, Action<ReturnCode> callback)
		{
			ProfileManager.EquipWeapon(ID, callback);
		}

		public void EquipPwn(string ID, int slotIndex, Action<ReturnCode> callback)
		{
			ProfileManager.EquipPWN(ID, slotIndex, callback);
		}

		public void EquipAvatarPart(int avatarPartIndex, Action<ReturnCode> callback)
		{
			ProfileManager.EquipAvatarPart(avatarPartIndex, callback);
		}

		public bool OwnsWeapon (string id)
		{
			// A weapon counts as owned exactly when GetOwnedWeapon returns a non-null result.
			return ProfileManager.Profile.Weapons.GetOwnedWeapon (id) != null;
		}

		public Weapon GetWeapon (string id)
		{
			Weapon w = ProfileManager.Profile.Weapons.GetOwnedWeapon(id);
			return w;
		}

		public void ResearchWeaponNode(string weaponId, short nodeId, Action<ReturnCode> callback)
		{
			ProfileManager.ResearchWeaponNode(weaponId, nodeId, callback);
		}

		public void UnlockWeaponNode(string weaponId, short nodeId, Action<ReturnCode> callback)
		{
			ProfileManager.UnlockWeaponNode(weaponId, nodeId, callback);
		}

		private int GetWeaponLevel(Weapon weapon)
		{
			return weapon.GetWeaponLevel ();
		}

		private int GetWeaponRepairCost (int durability, WeaponDefinition weaponDef)
		{
			// Ignores both arguments; every weapon gets a repair cost of 1000.
			return 1000;
		}

		private List<string> GetWeaponBuffs (Weapon weapon, WeaponDefinition weaponDef)
		{
			List<string> buffs = new List<string> ();
			// Each node's definition description is split on newlines, so a description "A\nB"
			// adds two buffs; nodes whose description is null add none.
			foreach (WeaponNode node in weapon.Nodes.Values)
			{
				// Assumes weaponDef.Nodes has an entry for every node Id the weapon holds.
				WeaponNodeDefinition nodeDef = weaponDef.Nodes [node.Id];
				if (nodeDef.Description != null)
				{
					string[] lines = nodeDef.Description.Split ('\n');
					buffs.AddRange (lines);
				}
			}

			return buffs;
		}

		private string HackyFixImagePath(string path)
		{
			// Prefixes GameImages/, so icons/a.png becomes GameImages/icons/a.png.
			return "GameImages/" + path;
		}
	}
}
