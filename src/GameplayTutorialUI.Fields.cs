using UnityEngine;

public partial class GameplayTutorialUI
{
	public GameplayTutorialSuccessDisplay SuccessDisplay;
	public GameplayTutorialTargetsDisplay TargetsDisplay;
	public GameplayTutorialTextInstructionDisplay TextInstructionDisplay;
	public GameplayTutorialHealthDisplay HealthDisplay;
	/// <summary>
	/// Created empty at construction. Keys are unique, so each instruction type holds one key
	/// display.
	/// </summary>
	public System.Collections.Generic.Dictionary<GameplayTutorialKeyInstructionType, GameplayTutorialKeyInstructionDisplay> KeyDisplays = new System.Collections.Generic.Dictionary<GameplayTutorialKeyInstructionType, GameplayTutorialKeyInstructionDisplay>();
}
