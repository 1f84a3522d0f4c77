using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using System.Text;

public partial class UITextList
{
	protected partial class Paragraph
	{
		/// <summary>
		/// Each paragraph keeps its source text next to its lines, and nothing here keeps the two
		/// in step.
		/// </summary>
		public string text;
		public string[] lines;
	}

	/// <summary>
	/// Static, so every instance shares this array and a change to its contents affects all of
	/// them. It holds only '\n', so splitting "\r\n" text with it keeps the '\r'.
	/// </summary>
	protected static char[] mSeparator = new char[] { '\n' };
	protected List<Paragraph> mParagraphs = new List<Paragraph>();
	public int maxEntries = 50;
	public float maxHeight;
	public float maxWidth;
	public float mScroll;
	public bool mSelected;
	public int mTotalLines;
	public Style style;
	public bool supportScrollWheel;
	public UILabel textLabel;
}
