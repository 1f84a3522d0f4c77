using UnityEngine;
using Twitch;
using UI;

public partial class NavBarButtonEvents
{
	/// <summary>
	/// Three state objects with no initialiser; each is null until assigned.
	/// </summary>
	public GameObject disabledObject;
	public GameObject hoverObject;
	public GameObject newStateObject;
}
