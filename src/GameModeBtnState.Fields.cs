using Twitch;
using UnityEngine;

public partial class GameModeBtnState
{
	public GameTypes GameMode;
	/// <summary>
	/// This is UnityEngine.UI.Text, not the UILabel type the other dialogs here use.
	/// </summary>
	public UnityEngine.UI.Text Text;
	public GameObject HoverObject;
	public GameObject DisabledObject;
}
