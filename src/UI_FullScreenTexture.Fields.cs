using UnityEngine;
using System.Linq;

public partial class UI_FullScreenTexture
{
	public Rect cachedPixelInsets;
	public bool MaintainAspectRatio;
	public GUITexture texture;
	public float X;
	public float Y;
}
