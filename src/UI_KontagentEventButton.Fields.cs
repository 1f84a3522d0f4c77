using UnityEngine;

public partial class UI_KontagentEventButton
{
	public UI_Element uiElement;
}
