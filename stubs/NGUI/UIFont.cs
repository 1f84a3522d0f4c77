// Stand-in for NGUI 2.x UIFont: word-wraps text with a fixed glyph advance (half the font size).
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	public int size = 16;

	/// <summary>
	/// Ignores encoding and symbolStyle; NGUI honours color codes and symbols.
	/// </summary>
	public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return "";
		float adv = Mathf.Max(1f, size * 0.5f);
		int perLine = maxWidth > 0f ? Mathf.Max(1, Mathf.FloorToInt(maxWidth / adv)) : int.MaxValue;
		StringBuilder sb = new StringBuilder();
		int lines = 1;
		foreach (string para in text.Split('\n'))
		{
			if (sb.Length > 0) { if (maxLineCount > 0 && lines >= maxLineCount) break; sb.Append('\n'); lines++; }
			int col = 0;
			foreach (string word in para.Split(' '))
			{
				if (col > 0 && col + 1 + word.Length > perLine)
				{
					if (maxLineCount > 0 && lines >= maxLineCount) return sb.ToString();
					sb.Append('\n'); lines++; col = 0;
				}
				else if (col > 0) { sb.Append(' '); col++; }
				sb.Append(word); col += word.Length;
			}
		}
		return sb.ToString();
	}
}
