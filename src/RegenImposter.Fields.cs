using Twitch;
using static Twitch.DataContracts.GameServer.ServerToImposter;
using UnityEngine;

public partial class RegenImposter
{
	public AudioItem RegenUsedSound;
}
