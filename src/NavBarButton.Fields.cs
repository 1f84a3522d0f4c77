using UnityEngine;
using Twitch;
using Twitch.Shared;
using UI;

public partial class NavBarButton
{
	public ButtonType buttonType;
	public float index;
	public bool isRight;
	public NavigableType NavigableType;
	/// <summary>
	/// A const: other assemblies embed 128 when they are compiled and keep it until they are
	/// rebuilt.
	/// </summary>
	public const int END_BUTTON_SIZE = 128;
	public TextMesh TextField;
	public TextMesh ShadowTextField;
	public GameObject Background;
	private UI.TextMeshField TextMeshField;
}
