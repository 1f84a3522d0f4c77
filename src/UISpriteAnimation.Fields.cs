using System.Collections.Generic;
using UnityEngine;

public partial class UISpriteAnimation
{
	public bool mActive;
	public float mDelta;
	public float mFPS; // also: int=6
	public int mIndex;
	public bool mLoop;
	public string mPrefix;
	public UISprite mSprite;
}
