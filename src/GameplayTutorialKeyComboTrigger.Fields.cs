using UnityEngine;

public partial class GameplayTutorialKeyComboTrigger
{
	/// <summary>
	/// Duplicates in KeyIds are not filtered here.
	/// </summary>
	public System.Collections.Generic.List<KeyId> KeyIds;
}
