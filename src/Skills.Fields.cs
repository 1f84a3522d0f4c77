using Twitch;
using UnityEngine;

public partial class Skills
{
	public UITexture ComingSoon;
	public string ComingSoonImageName;
}
