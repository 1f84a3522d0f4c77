/*
 * Resolves the injected weapon id to the player's owned copy, possibly null, and its definition,
 * dispatching both to the detail view; an unknown definition only logs a warning.
 */
using strange.extensions.command.impl;
using Twitch;
using Twitch.DataContracts.Profile;

public class WeaponTreeRequestDetailLevelDataCommand : Command
	
{
	[Inject]
	public WeaponTreeDetailLevelUpdateDataSignal WeaponTreeDetailLevelUpdateDataSignal { get; set; }
	
	[Inject]
	public string ID{ get; set; }
	
	public override void Execute()
	{
		var weapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(ID);
		
		var weaponDef = GlobalGameData.Data.GetWeaponByID(ID);
		if (weaponDef != null) {
			WeaponTreeDetailLevelUpdateDataSignal.Dispatch(weapon, weaponDef);
		}
		else {
			UnityEngine.Debug.LogWarning("Id given for weapon tree detail level is invalid");
		}
	}
	
}
