using System;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;

public interface IProfileService
{
	/// <summary>
	/// Results arrive through the callback as a ReturnCode, not as a return value.
	/// </summary>
	void EquipWeapon(string ID, Action<ReturnCode> callback);
	void EquipPwn(string ID, int slotIndex, Action<ReturnCode> callback);
	void EquipAvatarPart(int avatarPartIndex, Action<ReturnCode> callback);
	bool OwnsWeapon(string id);
	Weapon GetWeapon(string id);
	void ResearchWeaponNode(string weaponId, short nodeId, Action<ReturnCode> callback);
	void UnlockWeaponNode(string weaponId, short nodeId, Action<ReturnCode> callback);
}
