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
}
