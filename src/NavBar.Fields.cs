using System.Runtime.CompilerServices;
using Twitch;
using Twitch.Shared;
using UI;
using UnityEngine;

public partial class NavBar
{
	/// <summary>
	/// The button array and five TextMesh fields, none initialised here.
	/// </summary>
	public NavBarButton[] Buttons;
	public TextMesh CoinValue;
	public TextMesh GoldValue;
	public TextMesh GXPValue;
	public TextMesh NameText;
	public TextMesh OXPValue;
}
