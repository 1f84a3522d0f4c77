using UnityEngine;

public partial class InWorldCapturePointStatus
{
	public GameSession gameSession;
	public UI_Element uiElement;
}
