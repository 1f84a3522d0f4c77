using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public partial class TreeView
{
	public UITable CategoriesTable;
	public bool isShop;
	public bool AutoCollapse;
	public int levelIndent;
	public TreeViewNode[] Nodes;
	public NodeView selectedNode;
	/// <summary>
	/// Unlike SkinTile's signal, these have no initializer here and are null until assigned.
	/// </summary>
	public Signal<TreeViewNode, TreeViewNode.EventArgs> TreeViewChangedSignal;
	public Signal<TreeViewNode> TreeViewNodeClickedSignal;
}
