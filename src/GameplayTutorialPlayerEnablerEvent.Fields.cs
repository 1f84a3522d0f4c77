using UnityEngine;

public partial class GameplayTutorialPlayerEnablerEvent
{
	/// <summary>
	/// This is a single reference and is null until assigned.
	/// </summary>
	public Player player;
}
