using TMPro;
using UnityEngine;

public partial class NavBarButtonIconAligner
{
	public int iconOffset;
}
