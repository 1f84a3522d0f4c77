using Twitch;
using UnityEngine;

public partial class UI_PwnProgress
{
	public GUITexture background;
	public bool isVisible;
	public GameSession Session;
	public Color defaultBarColor;
	public string pwningText;
	public string pwnSucceededText;
	public string pwnCancelledText;
	public float pwnSuccessDuration;
	public float pwnCancelledDuration;
	public float originalBarWidth;
	public int originalFontSize;
	public GUITexture progressBar;
	public float secondsToDisplayText;
	public GUIText successLabel;
}
