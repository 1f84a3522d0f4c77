using System.Collections.Generic;
using UnityEngine;
using Twitch;

public partial class PlayerBuffEffectManager
{
	public List<PlayerBuffEffectBase> Effects;
	/// <summary>
	/// Three player references, one per player kind; none is initialised here.
	/// </summary>
	public LocalBotPlayer localBotPlayer;
	public LocalPlayer localPlayer;
	public RemotePlayer remotePlayer;
}
