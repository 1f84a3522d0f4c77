using System;
using UnityEngine;
using UnityEngine.UI;

public partial class WorldOverlayIcon
{
	public Func<Color> funcColor;
	public Transform imageRoot;
	public Image image;
	public Image directionArrow;
	public Transform target;
}
