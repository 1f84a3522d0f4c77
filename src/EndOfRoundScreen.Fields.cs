using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;

public partial class EndOfRoundScreen
{
	/// <summary>
	/// These are button references only, and each stays null if unassigned.
	/// </summary>
	public UIButton QuitButton;
	public UIButton WeaponArrowLeft;
	public UIButton WeaponArrowRight;
	public UIButton MainArrowLeft;
	public UIButton MainArrowRight;
}
