using System;
using UnityEngine;

public partial class UI_Draggable
{
	public bool isDragEnabled;
	public MouseFollow mouseFollow;
	public UI_Element originalParent;
}
