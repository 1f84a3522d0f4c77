using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using ZALDATEC;

public partial class LocalBotWeapon
{
	/// <summary>
	/// Four references with no initialiser; each stays null until assigned.
	/// </summary>
	public LocalBotPlayer localBotPlayer;
	public RemoteWeaponAnimations WeaponAnimations;
	public WeaponFx WeaponFx;
	public BotWeaponScript WeaponScript;
}
