using UnityEngine;
using Twitch;
using CU = CommonUtils;
using GU = GameUtilities;
using Twitch.DataContracts.Profile;
using Twitch.DataContracts.GameServer;
using System;
using ZALDATEC;

public partial class DeathScreen
{
	public LocalBotPlayer botPlayer;
	public bool canRespawn;
	public Guid displayedKillerAccountId;
	public Vector2 lastSize;
	public float secondsAddedForPwn;
	public WeaponLoadoutTile tile;
	public bool waitingToRespawn;
}
