using System.Runtime.CompilerServices;
using UnityEngine;

public partial class CollapseButton
{
	public Vector3 expandedLocalPosition;
	public bool IsExpanded;
	public GameObject Arrows;
	public Vector3 CollapsedLocalPosition;
}
