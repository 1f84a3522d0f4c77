using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using System.Text;

public partial class UITextList
{
	public float maxHeight;
	public float maxWidth;
	public float mScroll; // also: int=3
	public bool mSelected;
	public int mTotalLines;
	public Style style;
	public bool supportScrollWheel;
	public UILabel textLabel;
}
