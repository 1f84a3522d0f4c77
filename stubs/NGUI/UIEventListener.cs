// Stand-in for NGUI 2.x UIEventListener: turns the NGUI messages an object receives into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	/// <summary>
	/// Gated by Accepts here; NGUI calls the delegate on every message.
	/// </summary>
	void OnClick() { if (onClick != null && UICamera.Accepts(gameObject)) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null && UICamera.Accepts(gameObject)) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	public static UIEventListener Get(Component c) { return Get(c.gameObject); }
}
