using System.Collections;
using UnityEngine;

public partial class MouseInputProxy
{
	public bool disableDoubleClicks;
	public float DoubleClickSpeed;
	public float lastClickTime;
	public GameObject TargetGameObject;
}
