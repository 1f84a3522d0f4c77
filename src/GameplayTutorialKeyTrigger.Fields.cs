using UnityEngine;

public partial class GameplayTutorialKeyTrigger
{
	/// <summary>
	/// This holds a single key, unlike the list in GameplayTutorialKeyComboTrigger.
	/// </summary>
	public KeyId KeyId;
}
