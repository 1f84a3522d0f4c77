using System;
using UnityEngine;
using UnityEngine.UI;

public partial class WorldOverlayIcon
{
	public Func<bool> funcShouldShowDirection;
	public Func<float> funcWorldYOffset;
	public Transform target;
}
