using UnityEngine;

public partial class UI_BaseObject
{
	public bool isVisible;
}
