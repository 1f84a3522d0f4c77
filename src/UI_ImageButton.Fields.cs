using UnityEngine;

public partial class UI_ImageButton
{
	public UISprite target;
}
