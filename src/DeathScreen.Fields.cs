using UnityEngine;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.DataContracts.GameServer;
using System;
using ZALDATEC;

public partial class DeathScreen
{
	public LocalBotPlayer botPlayer;
	public bool canRespawn;
	public Guid displayedKillerAccountId;
	/// <summary>
	/// Vector2 is a value type, so lastSize is never null and starts at (0, 0).
	/// </summary>
	public Vector2 lastSize;
	public float secondsAddedForPwn;
	public WeaponLoadoutTile tile;
	/// <summary>
	/// canRespawn and waitingToRespawn are separate flags that both start false. Nothing here keeps
	/// them consistent.
	/// </summary>
	public bool waitingToRespawn;
	public RemotePlayer player;
	public UIButton RespawnButton;
	public float RespawnButtonWidth;
	public UIWidget WeaponTilePlaceholder;
	public UILabel KilledByFieldLabel;
	public UILabel TitleField;
	public UILabel KillerField;
	public UILabel RespawnDisabledField;
	public UILabel RespawnDisabledSecondsField;
	public GameObject KillerPanel;
	public GameObject ChangeWeaponButtonArea;
	public GameObject ChangeWeaponButtonAreaBG;
	public WebUITexture KillerIcon;
	public UI_HealthBar HealthBar;
	public Loadout Loadout;
	public UITable Weapons;
}
