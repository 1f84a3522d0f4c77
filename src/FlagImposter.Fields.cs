using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToImposter;

public partial class FlagImposter
{
	public CTFFlagState FlagState;
	public TwitchTeams Team;
	public TeamColorizer teamColorizer;
	/// <summary>
	/// Unset Color fields are (0, 0, 0, 0), which is fully transparent.
	/// </summary>
	public Color enemyUIColor;
	public Color friendlyUIColor;
	public Texture2D capturedFlagIcon;
}
