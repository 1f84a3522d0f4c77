using System.Linq;
using Twitch;
using Twitch.DataContracts.Profile;

public static class MarketCalculator
{
	public static bool ShouldShowCrateInStore(CrateDefinition crate, PlayerProfile profile)
	{
		if (crate == null || !crate.ShowInMarketplace)
		{
			return false;
		}
		// True if any item is a known avatar part or weapon; an empty Items list gives false.
		return crate.Items.Any(id => GlobalGameData.Data.AvatarPartsByID.ContainsKey(id) || GlobalGameData.Data.WeaponsByID.ContainsKey(id));
	}
}
