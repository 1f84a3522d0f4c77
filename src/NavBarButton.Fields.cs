using UnityEngine;
using Twitch;
using Twitch.Shared;
using UI;

public partial class NavBarButton
{
	public ButtonType buttonType;
	public float index;
	public bool isRight;
	public NavigableType NavigableType;
}
