using UnityEngine;

public partial class UI_RootElement
{
	private Vector2 screenSize;
}
