/// <summary>
/// None is the only member, at value 0. A cast can still store any other int.
/// </summary>
public enum GameplayTutorialKeyInstructionType
{
	None,
}
