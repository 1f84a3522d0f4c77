/*
 * Horizontal connector whose color follows its child's researchable state and whose width sets
 * only its x scale.
 */
using UnityEngine;

public partial class WeaponTreeHorizontalLine : WeaponTreeLine {

	public override void UpdateColor( bool unlocked) {
		Color c = unlocked ? outerColor : inactiveColor;
		Outer.color = c;
	}

	public override void Resize( float width) {
		Vector3 scale = new Vector3(width, Outer.transform.localScale.y, 1);
		Outer.transform.localScale = scale;
	}
}
