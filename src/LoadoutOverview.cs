/*
 * The overview page of the loadout: the static constructor sets the prefab path LoadoutMediator
 * loads it from, and DataBind fills the five body-part panels with each slot's equipped part, a
 * fixed number per slot and localized tag and bio text, then dispatches OnDataBoundSignal.
 */
using strange.extensions.signal.impl;
using Twitch;

using UnityEngine;
public partial class LoadoutOverview : BaseLoadoutView
{
	static LoadoutOverview()
	{
		PREFAB_PATH = "Prefabs/UI/Loadout/LoadoutOverview";
	}

	/// <summary>
	/// The signal is created per instance so listeners can subscribe before DataBind dispatches it.
	/// </summary>
	public LoadoutOverview()
	{
		OnDataBoundSignal = new Signal();
	}

	public void DataBind()
	{
		Head.UpdateData(GetEquippedPart(BodyPartSlots.Head), 205.0f, LocDataManager.GetString(LocStrings.BIACOMP_TAG_HEAD), LocDataManager.GetString(LocStrings.BP_BIO_HEAD));
		Chest.UpdateData(GetEquippedPart(BodyPartSlots.Chest), 246.0f, LocDataManager.GetString(LocStrings.BIACOMP_TAG_CHEST), LocDataManager.GetString(LocStrings.BP_BIO_TORSO));
		Arms.UpdateData(GetEquippedPart(BodyPartSlots.Arms), 178.0f, LocDataManager.GetString(LocStrings.BIACOMP_TAG_ARMS), LocDataManager.GetString(LocStrings.BP_BIO_ARMS));
		Hands.UpdateData(GetEquippedPart(BodyPartSlots.Hands), 155.0f, LocDataManager.GetString(LocStrings.BIACOMP_TAG_HANDS), LocDataManager.GetString(LocStrings.BP_BIO_HANDS));
		Legs.UpdateData(GetEquippedPart(BodyPartSlots.Legs), 183.0f, LocDataManager.GetString(LocStrings.BIACOMP_TAG_LEGS), LocDataManager.GetString(LocStrings.BP_BIO_LEGS));
		OnDataBoundSignal.Dispatch();
	}

	/// <summary>
	/// Looks up the part index held in the slot, then the part at that index; with no profile null
	/// is returned and passed on to UpdateData.
	/// </summary>
	private Twitch.DataContracts.Profile.AvatarPart GetEquippedPart(Twitch.BodyPartSlots slot)
	{
		if(ProfileManager.Profile == null)
		{
			return null;
		}

		Twitch.DataContracts.Profile.AvatarLoadout avatarLoadout = ProfileManager.Profile.Avatar.Loadout;
		int avatarPartIndex = avatarLoadout.GetIndexInSlot(slot);
		return ProfileManager.Profile.Avatar.PartsByIndex[avatarPartIndex];
	}
}
