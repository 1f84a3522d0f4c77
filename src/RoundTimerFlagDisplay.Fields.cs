using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Twitch;

public partial class RoundTimerFlagDisplay
{
	public Image blueFlag;
	public GameObject carryingFlag;
	public bool enemyFlagIconState;
	public CTFFlagState enemyFlagState;
	public bool friendlyFlagIconState;
	public CTFFlagState friendlyFlagState;
	public Color offColor;
	public Color onBlueColor;
	public Color onRedColor;
	public Image redFlag;
}
