using UnityEngine;
using UnityEngine.UI;

public partial class SteamTesterFriendInfo
{
	public RawImage avatarImage;
	public Text gameStatus;
	public Text status;
	public Text Username;
}
