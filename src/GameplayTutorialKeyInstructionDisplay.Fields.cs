using UnityEngine;

public partial class GameplayTutorialKeyInstructionDisplay
{
	/// <summary>
	/// buttons, fields and keys are independent collections, and no length relation is enforced
	/// between them.
	/// </summary>
	public GameplayTutorialMouseDisplay[] buttons;
	public System.Collections.Generic.List<UITextField> fields;
	public GameplayTutorialKeyDisplay[] keys;
	public GameplayTutorialKeyInstructionType Type;
}
