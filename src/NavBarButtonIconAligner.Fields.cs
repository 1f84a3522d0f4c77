using TMPro;
using UnityEngine;

public partial class NavBarButtonIconAligner
{
	public Transform bgTransform;
	public Transform[] icons;
	/// <summary>
	/// An int, so fractional offsets cannot be represented.
	/// </summary>
	public int iconOffset;
	public TextMeshPro text;
}
