// Stand-in for TextMeshPro's TMP_FontAsset and FontStyles: a named font asset and the style flags.
using System;
using UnityEngine;

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject
	{
	}

	[Flags]
	public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }
}
