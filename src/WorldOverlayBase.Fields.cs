using System;
using UnityEngine;
using MadGoat_SSAA;

public partial class WorldOverlayBase
{
	public Vector2 halfRes;
	public RectTransform localTransform;
	public float ssaaMod;
	public Func<bool> funcShouldShowDirection;
	public Func<float> funcWorldYOffset;
	public Transform directionArrowRoot;
}
