using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using TimeSpan = System.TimeSpan;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using ExitGames.Client.Photon;
using EventCode = Twitch.Shared.Networking.Events.EventCode;

public partial class ProfileMediator
{
	[Inject]
	public Profile view { get; set; }

	void DisplayPlays()
	{
		// Throws NullReferenceException if any link from Profile to Gameplay is null.
		view.Plays.text = ProfileManager.Profile.Stats.Gameplay.Plays.ToString();
	}
}
