using UnityEngine;

public partial class LoadoutButton
{
	public bool registeredViewCallback;
	/// <summary>
	/// Defaults to Character, the zero member, when unset.
	/// </summary>
	public LoadoutNavigableType Type;
	public GameObject HoverObject;
	public GameObject DisabledObject;
	public GameObject NewObject;
}
