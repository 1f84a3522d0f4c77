using UnityEngine;

public partial class GameplayTutorialKeyInstructionStep
{
	/// <summary>
	/// Only None is named in the type, so this holds no other named value.
	/// </summary>
	public GameplayTutorialKeyInstructionType InstructionType;
}
