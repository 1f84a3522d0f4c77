using UnityEngine;

public partial class GameplayTutorialPwnPlayerTrigger
{
	/// <summary>
	/// Static, so every instance reads and writes the same flag, and it is never serialized.
	/// </summary>
	public static bool isPwning;
	public Player player;
}
