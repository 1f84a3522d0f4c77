/*
 * Renders a collapsible category list from a tree of TreeViewNode objects. Selection and expansion
 * state live on the nodes; the NodeView objects are thrown away and rebuilt by DataBind, which
 * walks Nodes depth-first and creates views only under expanded nodes. A click dispatches
 * TreeViewNodeClickedSignal, moves the selection, toggles expansion, dispatches
 * TreeViewChangedSignal and rebinds. It also refreshes each NodeView's new-item marker whenever
 * one of four NewItemNotificationManager viewed events fires. Those listeners are added in Awake
 * and removed in OnDestroy.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public partial class TreeView : View 
{ 
	public TreeView() : base()
	{
		// With AutoCollapse on, every root is collapsed before a selection or expansion, so only
		// the path to the chosen node stays open; each tree level indents by 12 units.
		AutoCollapse = true;
		levelIndent = 12;
		TreeViewNodeClickedSignal = new Signal<TreeViewNode>();
		TreeViewChangedSignal = new Signal<TreeViewNode, TreeViewNode.EventArgs>();
	}

	protected override void Awake()
	{
		base.Awake();

		// The events carry either an int or a string, so the overloaded proxy lets one method name
		// serve all four channels.
		NewItemNotificationManager.Instance.AvatarParts.OnUpdatedLocalViewed.AddListener(RefreshAllNodesProxy);
		NewItemNotificationManager.Instance.Weapons.OnUpdatedLocalViewed.AddListener(RefreshAllNodesProxy);
		NewItemNotificationManager.Instance.Pwns.OnUpdatedLocalViewed.AddListener(RefreshAllNodesProxy);
		NewItemNotificationManager.Instance.ShopAll.OnUpdatedLocalViewed.AddListener(RefreshAllNodesProxy);
	}

	private void OnEnable()
	{
		// Asks the NGUI table to lay out its children again when the tree becomes visible.
		CategoriesTable.repositionNow = true;
	}

	/// <summary>
	/// The payload is ignored; only the refresh matters.
	/// </summary>
	private void RefreshAllNodesProxy(int i) {
		RefreshAllNodes();
	}
	
	private void RefreshAllNodesProxy(string i) {
		RefreshAllNodes();
	}

	private void RefreshAllNodes() {
		// By default GetComponentsInChildren skips inactive objects, so only active views are
		// refreshed.
		NodeView[] nodeViews = GetComponentsInChildren<NodeView>();
		for(int i = 0; i < nodeViews.Length; i++) {
			nodeViews[i].UpdateNewState();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

        // The same method groups as in Awake are removed, so no listener is left pointing at a
        // destroyed view.
        NewItemNotificationManager.Instance.AvatarParts.OnUpdatedLocalViewed.RemoveListener(RefreshAllNodesProxy);
        NewItemNotificationManager.Instance.Weapons.OnUpdatedLocalViewed.RemoveListener(RefreshAllNodesProxy);
        NewItemNotificationManager.Instance.Pwns.OnUpdatedLocalViewed.RemoveListener(RefreshAllNodesProxy);
        NewItemNotificationManager.Instance.ShopAll.OnUpdatedLocalViewed.RemoveListener(RefreshAllNodesProxy);
	}

	/// <summary>
	/// Rebuilds every view from scratch, so per-view state such as hover or arrow rotation is
	/// always recomputed from the nodes.
	/// </summary>
	public void DataBind()
	{
		// Empty our children
		if (CategoriesTable.transform.childCount> 0)
			GameObjectUtilities.DestroyAllChildren(CategoriesTable.transform, false);

		// Numbering starts at 0 and is pre-incremented, so the first view is number 1.
		RecrusivelyCreateNodeViews(Nodes);
		CategoriesTable.repositionNow = true;
	}

	public TreeViewNode GetSelectedNode()
	{
		return RecursivelyFindSelectedNode(Nodes);
	}

	/// <summary>
	/// Order matters: the old node is deselected, the new one selected, all roots collapsed, and
	/// then the ancestors and the node itself re-expanded, so the new selection stays visible.
	/// Reselecting the current node returns early without a rebind.
	/// </summary>
	public void SelectNode(TreeViewNode node)
	{
        TreeViewNode lastSelectedNode = GetSelectedNode();

        if (lastSelectedNode == node) {
            return;
        }

		if (lastSelectedNode != null)
			lastSelectedNode.Deselect();
		node.Select();

        if (AutoCollapse)
        {
            for (int i = 0; i < Nodes.Length; i++)
            {
                Nodes[i].Collapse(true);
            }
        }

		ExpandToNode(node);

		// Only expand if we have children
		if (node.HasChildren)
			node.Expand();

		DataBind();
	}

	/// <summary>
	/// Walks upward until a node has no parent, expanding every ancestor but not the node itself.
	/// </summary>
	public void ExpandToNode(TreeViewNode node)
	{
		TreeViewNode parent = node.Parent;
		while (parent != null)
		{
			parent.Expand();
			parent = parent.Parent;
		}
	}

	/// <summary>
	/// All nodes on a level are checked before any children, so a selected node on a shallower
	/// level is found before a deeper one.
	/// </summary>
	private TreeViewNode RecursivelyFindSelectedNode(TreeViewNode[] nodes)
	{
		if (nodes == null)
			return null;

		// Capture the node if it is directly on our level
		foreach (TreeViewNode node in nodes)
		{
			if (node.IsSelected)
				return node;
		}

		// Recursively capture the node
		TreeViewNode selectedChildNode = null;
		foreach (TreeViewNode node in nodes)
		{
			selectedChildNode = RecursivelyFindSelectedNode(node.Nodes);
			if (selectedChildNode != null)
				return selectedChildNode;
		}

		return null;
	}

	/// <summary>
	/// Returns the last index used, so siblings keep counting after a subtree. Example: roots A,
	/// which is expanded with children A1 and A2, and B get 1, 2, 3, 4. Children of collapsed nodes
	/// get no view and no number.
	/// </summary>
	protected int RecrusivelyCreateNodeViews(TreeViewNode[] nodes, int nodeIndex = 0)
	{
		if (nodes == null || nodes.Length <= 0)
			return nodeIndex;

		foreach (TreeViewNode node in nodes)
		{
			NodeView nodeView = CreateNodeView(node, ++nodeIndex);

			if (node.IsExpanded) 
			{
				nodeIndex = RecrusivelyCreateNodeViews(node.Nodes, nodeIndex);
			}

			if (node.IsSelected)
				selectedNode = nodeView;
		}

		return nodeIndex;
	}

	protected NodeView CreateNodeView(TreeViewNode node, int nodeIndex)
	{
		// The view is created under CategoriesTable, so DataBind's clearing of that transform
		// removes it.
		NodeView view = GameObjectUtilities.CreatePrefab<NodeView>(NodeView.PREFAB_PATH, CategoriesTable.transform);
		view.isShop = isShop;
		view.Label.text = node.Text;
		view.name = ClientStringUtilities.LeadingZeroesString(nodeIndex, 3) + ". " + node.Text;
		view.TreeViewNode = node;

		// Indent the label by level
		Vector3 labelPosition = view.Label.transform.localPosition;
		// The label is shifted right by Level times levelIndent, so a level 2 node moves 24 units
		// with the default indent.
		MathUtilities.SetLocalPosition(view.Label.transform, labelPosition.x + (node.Level * levelIndent), labelPosition.y, labelPosition.z);

		// Position Arrow
		Vector3 arrowPosition = view.Arrow.transform.localPosition;
		MathUtilities.SetLocalPosition(view.Arrow.transform, arrowPosition.x + (node.Level * levelIndent), arrowPosition.y, arrowPosition.z);

		// Set the text size to fit
		float barWidth = view.SpacerSprite.transform.localScale.x;
		float textWidth = view.Label.width;
		// The check uses the label's already indented x. The shrink target uses the pre-indent x:
		// bar width minus the indent plus 0.3 of that original x. Example: a 200-wide bar at level
		// 1 with an original x of 10 gives 200 - 12 + 3 = 191.
		if (textWidth - (view.Label.transform.localPosition.x * 0.5) > barWidth)
			view.Label.ShrinkFontToFit(barWidth - (node.Level * levelIndent) + labelPosition.x * 0.3f, -1, -1);

		NGUITools.SetEnabled(view.HoverState, false);
		NGUITools.SetEnabled(view.SelectState, node.IsSelected);

		if (node.IsSelected)
			selectedNode = view;

		view.UpdateNewState();

		// If this is not the root node then use the normal font style
		if (node.Level > 0)
			view.Label.fontStyle = FontStyle.Normal;

		// If I don't have children then disable my arrow
		if (!node.HasChildren)
			NGUITools.SetEnabled(view.Arrow, false);
		else
		{
			// Views are recreated on each bind, so this -90 degree turn never stacks on a previous
			// one.
			if (node.IsExpanded)
				view.Arrow.transform.Rotate(0.0f, 0.0f, -90.0f);
		}

		// Each new view gets its own handlers; they go away with the view when DataBind destroys
		// it.
		UIEventListener.Get(view.gameObject).onClick += OnNodeClicked;
		UIEventListener.Get(view.gameObject).onHover += OnNodeHovered;

		return view;
	}

	private void RemoveHandlers()
	{
		NodeView[] views = CategoriesTable.GetComponentsInChildren<NodeView>();
		foreach (NodeView view in views)
		{
			if (view.gameObject != null)
			{
				UIEventListener.Get(view.gameObject).onClick -= OnNodeClicked;
				UIEventListener.Get(view.gameObject).onHover -= OnNodeHovered;
			}
		}
	}
	
	/// <summary>
	/// The clicked signal fires before the selection or expansion changes. A click on a node
	/// without children only moves the highlight and does not rebind.
	/// </summary>
	private void OnNodeClicked(GameObject obj)
	{
		NodeView nodeView = obj.GetComponent<NodeView>();
		TreeViewNode node = nodeView.TreeViewNode;
		
		// We couldn't find a node
		if (node == null)
			return;

		// Dispatch that a node was clicked
		TreeViewNodeClickedSignal.Dispatch(node);

		// rather than "deselect then select", which will cause an anim flicker, just "select"
		SelectNode(nodeView);

        // The clicked node's expanded state is read before the roots collapse, so it is not changed
        // by the collapse here.
        bool wasExpanded = node.IsExpanded;
        if (AutoCollapse)
        {
            for (int i = 0; i < Nodes.Length; i++)
            {
                Nodes[i].Collapse(true);
            }
        }

		// Don't even bother anymore if we don't have any children nodes
		if (node.HasChildren)
		{
			if (wasExpanded)
			{
				node.Collapse();
				TreeViewNode.EventArgs eventArgs = new TreeViewNode.EventArgs()
				{ 
					Action = TreeViewAction.Collapse 
				};
				TreeViewChangedSignal.Dispatch(node, eventArgs);
			}
			else
			{
				node.Expand();
				TreeViewNode.EventArgs eventArgs = new TreeViewNode.EventArgs()
				{ 
					Action = TreeViewAction.Expand  
				};
				TreeViewChangedSignal.Dispatch(node, eventArgs);
			}

			// AutoCollapse may have closed the path above the node, so every ancestor is reopened
			// before the rebind.
			TreeViewNode parent = node.Parent;
			while (parent != null)
			{
				parent.Expand();
				parent = parent.Parent;
			}
		
			// Databind the data
			DataBind();
		}
	}

	private void OnNodeHovered(GameObject obj, bool isHovered)
	{
		NodeView nodeView = obj.GetComponent<NodeView>();

		NGUITools.SetEnabled(nodeView.HoverState, isHovered);
	}

	/// <summary>
	/// Swaps the highlight directly on the existing views instead of rebinding. The previous view
	/// is cleared only if its node still reports being selected.
	/// </summary>
	private void SelectNode(NodeView nodeView)
	{
        if (selectedNode != null && selectedNode.TreeViewNode.IsSelected) {
            NGUITools.SetEnabled(selectedNode.SelectState, false);
            selectedNode.TreeViewNode.Deselect();
        }

		selectedNode = nodeView;
		NGUITools.SetEnabled(selectedNode.SelectState, true);
		nodeView.TreeViewNode.Select();
	}

	/// <summary>
	/// Replays a click on the cached selected view, which toggles that node's expansion again;
	/// selectedNode must already be set.
	/// </summary>
	public void UpdateTreeView()
	{
		OnNodeClicked(selectedNode.gameObject);
	}
}
