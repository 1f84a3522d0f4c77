using strange.extensions.signal.impl;
using Twitch;
using UnityEngine;

public partial class LoadoutOverview
{
	/// <summary>
	/// No initializer, so it is null until assigned, unlike LobbyMapVote's signal.
	/// </summary>
	public Signal OnDataBoundSignal;
	public static string PREFAB_PATH;
	public OverviewAvatarPart Head;
	public OverviewAvatarPart Chest;
	public OverviewAvatarPart Arms;
	public OverviewAvatarPart Hands;
	public OverviewAvatarPart Legs;
	public UITable Pwns;
	public UITable Weapons;
}
