using UnityEngine;

public partial class NodeView
{
	public bool isShop;
	public static string PREFAB_PATH;
	public TreeViewNode TreeViewNode;
}
