using System.Collections;
using UnityEngine;

public partial class MouseInputProxy
{
	public bool disableDoubleClicks;
	public float DoubleClickSpeed;
	public float lastClickTime;
	public GameObject TargetGameObject;
	public string Id;
	/// <summary>
	/// Events start with no subscribers; raise them with ?.Invoke to avoid a
	/// NullReferenceException.
	/// </summary>
	public event System.Action<GameObject, string> MouseEnter;
	public event System.Action<GameObject, string> MouseExit;
	public event System.Action<GameObject, string> MouseClick;
	public event System.Action<GameObject, string> MouseDoubleClick;
}
