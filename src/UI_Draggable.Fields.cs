using System;
using UnityEngine;

public partial class UI_Draggable
{
	public bool isDragEnabled;
	public Vector2 originalPixelPosition;
	public int addCount;
	public int removeCount;
	public MouseFollow mouseFollow;
	public UI_Element originalParent;
}
