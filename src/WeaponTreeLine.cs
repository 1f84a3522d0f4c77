/*
 * Base for connector lines: a static constructor sets the colors shared by every line, and
 * subclasses override the empty UpdateColor and Resize.
 */
using UnityEngine;
using IxroNix;

public partial class WeaponTreeLine : MonoBehaviour {

	static WeaponTreeLine() {
		outerColor = ColorTG.FromHex(0xFF6F23, 1.0f);
		innerColor = ColorTG.FromHex(0xFF6F23, 1.0f);
		inactiveColor = ColorTG.FromHex(0x323232, 1.0f);
	}

	public virtual void UpdateColor( bool unlocked) {
	}

	public virtual void Resize( float value) {
	}

	public GameObject GetGameObject() {
		return gameObject;
	}
	/// <summary>
	/// Places the line in its parent's local space with z fixed at 0.
	/// </summary>
	public void SetPosition( float x, float y) {
		transform.localPosition = new Vector3(x, y, 0);
	}
}
