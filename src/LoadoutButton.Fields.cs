using UnityEngine;

public partial class LoadoutButton
{
	public bool registeredViewCallback;
	public LoadoutNavigableType Type;
}
