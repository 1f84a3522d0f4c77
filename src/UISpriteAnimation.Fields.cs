using System.Collections.Generic;
using UnityEngine;

public partial class UISpriteAnimation
{
	public bool mActive = true;
	public float mDelta;
	public int mFPS = 30;
	public int mIndex;
	public bool mLoop = true;
	public string mPrefix = "";
	public UISprite mSprite;
	/// <summary>
	/// Created empty at construction, so Count is 0 rather than the list being null.
	/// </summary>
	public List<string> mSpriteNames = new List<string>();
}
