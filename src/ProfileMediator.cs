/*
 * Fills the profile screen with the player's statistics: registering requests stats from
 * ProfileManager, and RefreshProfile parses the reply, stores the stats on the profile and lets
 * each Display method copy one group of values into the view's labels. The Display methods read
 * ProfileManager.Profile.Stats, so they depend on RefreshProfile storing the stats before calling
 * them.
 */
using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using TimeSpan = System.TimeSpan;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using ExitGames.Client.Photon;
using EventCode = Twitch.Shared.Networking.Events.EventCode;

public partial class ProfileMediator : strange.extensions.mediation.impl.Mediator
{

public override void OnRegister()
{
	ProfileManager.GetStats(RefreshProfile);
}

void RefreshProfile(OperationResponse operationResponse)
{
    // The response is parsed before the return code is checked; its contents are only used when
    // the code is 0.
    var response = CompactDataContract.FromParams<GetStatsResponse>((Dictionary<byte, object>)operationResponse.Parameters);

	if(operationResponse.ReturnCode == 0)
	{
		//	Sets the Stats
		ProfileManager.Profile.Stats = response.Stats;

        DisplayPlays();
        DisplayDeaths();
        DisplayTimes();
        DisplayCombat();
        DisplayKills();
        DisplayPwns();

        view.Rank.text = ProfileManager.Profile.Stats.Ranking.HighestRankAchieved.ToString();
    }
	else
	{
		// On any nonzero code the stored stats and labels stay as they were.
		UnityEngine.Debug.LogError("Failed To Update PlayerProfile Code: " + operationResponse.ReturnCode);
	}
}

void DisplayDeaths()
{
	view.Deaths.text = ProfileManager.Profile.Stats.Gameplay.Deaths.Total.ToString();
}

void DisplaySuicide()
{

}

void DisplayTimes()
{
	// Times are stored as seconds; 3725 seconds is shown as "01:02:05".
	view.TimeList[0].text = TimeSpan.FromSeconds(ProfileManager.Profile.Stats.Gameplay.Time.InGame).ToString();
	view.TimeList[1].text = TimeSpan.FromSeconds(ProfileManager.Profile.Stats.Gameplay.Time.Alive).ToString();
	view.TimeList[2].text = TimeSpan.FromSeconds(ProfileManager.Profile.Stats.Gameplay.Time.Dead).ToString();
}

void DisplayCombat()
{
	// "F0" rounds to a whole number with no decimals, so 12.6 shows as "13".
	view.CombatList[0].text = ProfileManager.Profile.Stats.Gameplay.Combat.DmgTaken.ToString("F0");
	view.CombatList[1].text = ProfileManager.Profile.Stats.Gameplay.Combat.DmgInflicted.ToString("F0");
	view.CombatList[2].text = ProfileManager.Profile.Stats.Gameplay.Combat.ShotsFired.ToString("F0");
}

void DisplayKills()
{
	// KillList needs at least 11 labels, indices 0 to 10, with the total in the last one.
	view.KillList[0].text = ProfileManager.Profile.Stats.Gameplay.Kills.Melee.ToString();
	view.KillList[1].text = ProfileManager.Profile.Stats.Gameplay.Kills.OneShot.ToString();
	view.KillList[2].text = ProfileManager.Profile.Stats.Gameplay.Kills.Headshot.ToString();
	view.KillList[3].text = ProfileManager.Profile.Stats.Gameplay.Kills.Nutshot.ToString();
	view.KillList[4].text = ProfileManager.Profile.Stats.Gameplay.Kills.GrenadeMultiKill.ToString();
	view.KillList[5].text = ProfileManager.Profile.Stats.Gameplay.Kills.First.ToString();
	view.KillList[6].text = ProfileManager.Profile.Stats.Gameplay.Kills.Assist.ToString();
	view.KillList[7].text = ProfileManager.Profile.Stats.Gameplay.Kills.Revenge.ToString();
	view.KillList[8].text = ProfileManager.Profile.Stats.Gameplay.Kills.Explosive.ToString();
	view.KillList[9].text = ProfileManager.Profile.Stats.Gameplay.Kills.LongShot.ToString();
	view.KillList[10].text = ProfileManager.Profile.Stats.Gameplay.Kills.Total.ToString();
}

void DisplayPwns()
{
	// PwnList needs at least two labels, started then finished.
	view.PwnList[0].text = ProfileManager.Profile.Stats.PWNs.Started.ToString();
	view.PwnList[1].text = ProfileManager.Profile.Stats.PWNs.Finished.ToString();
}

}//	End of Class
