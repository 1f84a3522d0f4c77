using strange.extensions.mediation.impl;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToLocalPlayer;
using UnityEngine;

public partial class GameplayTutorialPwnStep
{
	/// <summary>
	/// Starts false, and nothing in this file sets it.
	/// </summary>
	public bool isEditorSession;
}
