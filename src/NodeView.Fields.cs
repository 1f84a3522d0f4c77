using UnityEngine;

public partial class NodeView
{
	public bool isShop;
	public UITextField Label;
	public UISprite Arrow;
	public UISprite SpacerSprite;
	public GameObject HoverState;
	public GameObject NewState;
	public GameObject SelectState;
	/// <summary>
	/// Static, so one path is shared by every NodeView.
	/// </summary>
	public static string PREFAB_PATH;
	public TreeViewNode TreeViewNode;
}
