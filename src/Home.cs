/*
 * A navigable screen that holds a friends list for its mediator.
 */
using System.Runtime.CompilerServices;
using Twitch;
using UnityEngine;

public class Home : Navigable
{
	public FriendsList FriendsList;

	public Home()
	{
	}
}
