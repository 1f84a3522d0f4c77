/*
 * Caches its own UI_Element and the GameSession singleton on start.
 */
using UnityEngine;

public partial class InWorldCapturePointStatus : MonoBehaviour
{
	void Start()
	{
		uiElement = GetComponent<UI_Element>();
		gameSession = GameSession.Instance;
	}
}
