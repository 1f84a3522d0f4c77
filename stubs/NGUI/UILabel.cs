// Stand-in for NGUI 2.x UILabel: keeps the text and the wrapping settings the code sets.
using UnityEngine;

public class UILabel : UIWidget
{
	public UIFont font;
	public int lineWidth;
	public int maxLineCount;
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// The game's label extras: wrapping keeps the width; width counts the longest line's characters and height the lines, at the label's scale.
	public float height { get { return mText.Split('\n').Length * cachedTransform.localScale.y; } }
	public float width { get { int longest = 0; foreach (string line in mText.Split('\n')) if (line.Length > longest) longest = line.Length; return longest * cachedTransform.localScale.x; } }
	public void WrapText(float width) { lineWidth = Mathf.RoundToInt(width); }
	public void ShrinkFontToFit(float width, int maxSize = -1, int minSize = -1) { }
	public void SetClip(float upper, float lower)
	{
		Renderer r = GetComponent<Renderer>();
		if (r == null) return;
		r.material.SetFloat("_UpperClipY", upper);
		r.material.SetFloat("_LowerClipY", lower);
	}
}
