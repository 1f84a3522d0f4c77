using UnityEngine;
using Twitch;

public partial class UI_RoundInfo_Flags
{
	public UITexture carryingFlag;
	public UISprite enemyFlag;
	public UISprite enemyFlagOutline;
	public CTFFlagState enemyFlagState;
	public UISprite friendlyFlag;
	public UISprite friendlyFlagOutline;
	public CTFFlagState friendlyFlagState;
	public bool isCarryingFlag;
	public bool isVisible;
	/// <summary>
	/// Static, so all instances share one path, which is null until assigned.
	/// </summary>
	public static string PrefabPath;
	public GameSession Session;
	public bool showFlagStates;
}
