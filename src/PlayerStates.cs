/// <summary>
/// Implicit values: Alive 0, Dead 1, Idle 2, Pwning 3.
/// </summary>
public enum PlayerStates
{
	Alive,
	Dead,
	Idle,
	Pwning,
}
