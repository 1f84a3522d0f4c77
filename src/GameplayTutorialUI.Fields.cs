using UnityEngine;

public partial class GameplayTutorialUI
{
	public GameplayTutorialSuccessDisplay SuccessDisplay;
	public GameplayTutorialTargetsDisplay TargetsDisplay;
	public GameplayTutorialTextInstructionDisplay TextInstructionDisplay;
}
