using UnityEngine;

public partial class GameplayTutorialHitPlayerTrigger
{
	public int lastHealth;
	public Player player;
	/// <summary>
	/// CompletedAtHealth is a plain int with no range enforced here.
	/// </summary>
	public int CompletedAtHealth;
}
