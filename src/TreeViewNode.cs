/*
 * A node in a tree of labelled items with an optional tag. It tracks its expanded and selected
 * state, and derives depth and path by walking parent links. Parent links are set only through
 * SetChildNodes, which the three-argument constructor calls.
 */
using System;

public class TreeViewNode
{
    public string Text;
    public object Tag;

    public struct EventArgs
    {
        public TreeViewAction Action;
    }

    public TreeViewNode()
    {
        IsExpanded = false;
        IsSelected = false;
    }

    public TreeViewNode(string text) : this()
    {
        Text = text;
    }

    public TreeViewNode(string text, TreeViewNode[] childNodes, object tag = null) : this()
    {
        SetChildNodes(childNodes);

        Text = text;
        Tag = tag;
    }

    public bool IsExpanded { get; private set; }

    public bool IsSelected { get; private set; }

    public TreeViewNode Parent { get; private set; }

    public TreeViewNode[] Nodes { get; private set; }

    public int Level
    {
        get
        {
            int level = 0;
            // Counts parent links up to the root, so a root is level 0 and a grandchild is level
            // 2.
            for (TreeViewNode aParent = Parent; aParent != null; aParent = aParent.Parent)
            {
                ++level;
            }

            return level;
        }
    }

    public string FullPath
    {
        get
        {
            // Builds the path from the root down, joined by "/": a node "C" under "B" under root
            // "A" gives "A/B/C".
            string result = Text;
            for (var aParent = Parent; aParent != null; aParent = aParent.Parent)
            {
                result = aParent.Text + "/" + result;
            }
            return result;
        }
    }

    public bool HasChildren
    {
        get { return Nodes != null && Nodes.Length > 0; }
    }
    
    public void SetChildNodes(TreeViewNode[] childNodes)
    {
        // A null array is allowed; the node then has no children and HasChildren is false.
        Nodes = childNodes;
        if (Nodes != null)
        {
            foreach (var childNode in childNodes)
            {
                childNode.Parent = this;
            }
        }
    }

    public void Expand()
    {
        IsExpanded = true;
    }

    /// <summary>
    /// Expands this node and every descendant, going down the tree depth-first.
    /// </summary>
    public void ExpandAll()
    {
        IsExpanded = true;
        if(Nodes == null)
        {
            return;
        }

        foreach (var child in Nodes)
        {
            child.ExpandAll();
        }
    }

    public void Collapse()
    {
        IsExpanded = false;
    }

    public void Collapse(bool collapseChildren)
    {
        IsExpanded = false;
        // With collapseChildren false only this node is collapsed; with true the whole subtree is.
        if (!collapseChildren || Nodes == null)
        {
            return;
        }

        foreach (var child in Nodes)
        {
            child.Collapse( collapseChildren );
        }
    }

    public void Select()
    {
        IsSelected = true;
    }

    public void Deselect()
    {
        IsSelected = false;
    }
}
