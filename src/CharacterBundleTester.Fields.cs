using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class CharacterBundleTester
{
	public int loaded;
	public bool loadNext;
	public GameObject[] parts;
	public string[] paths;
	public RemotePlayer player;
}
