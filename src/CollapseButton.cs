/*
 * Places the button at its expanded or collapsed position and mirrors its arrows to match.
 * ToggleDirection re-runs Initialize with the flag inverted and keeps the stored expanded
 * position.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class CollapseButton : UIButton
{
	public CollapseButton()
	{
		this.expandedLocalPosition = Vector3.zero;
	}

	public void Initialize(bool isExpanded, Vector3? expandedPosition = null)
	{
		this.IsExpanded = isExpanded;
		// An x scale of -1 flips the arrows horizontally when the button is collapsed.
		MathUtilities.SetLocalScale(this.Arrows.transform, (float)((!isExpanded) ? -1 : 1), 1f, 1f);
		if (expandedPosition != null)
		{
			// Without a new position the earlier one stays, which starts as Vector3.zero.
			this.expandedLocalPosition = expandedPosition.Value;
		}
		Vector3 localPosition = (!this.IsExpanded) ? this.CollapsedLocalPosition : this.expandedLocalPosition;
		base.gameObject.transform.localPosition = localPosition;
	}

	public void ToggleDirection()
	{
		this.Initialize(!this.IsExpanded, null);
	}

	public void HandleOnHover(GameObject obj, bool isHovered)
	{
	}
}
