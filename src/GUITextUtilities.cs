/*
 * Extension helpers that fit Unity GUIText into a width by measuring its rendered width with
 * GetScreenRect after every change, plus a GUITexture resize. FindBestFontSize shrinks the font
 * one point at a time toward a minimum and can then trim characters. Wordwrap rebuilds the text
 * line by line, breaking at spaces where it can. SetSize changes only the dimensions it is given.
 */
using UnityEngine;
public static class GUITextUtilities
{
	public static void FindBestFontSize(this GUIText textField, float maxWidth, int startingFontSize, int minFontSize)
	{
		textField.FindBestFontSize(maxWidth, startingFontSize, minFontSize, false);
	}

	public static void FindBestFontSize(this GUIText textField, float maxWidth, int startingFontSize, int minFontSize, bool truncateOverflow)
	{
		textField.fontSize = startingFontSize;
		var rect = textField.GetScreenRect();
		// When the text already fits at the starting size, nothing else changes. Otherwise the
		// shrink loop stops at the first size narrower than maxWidth, or at minFontSize.
		if(rect.width > maxWidth)
		{
			while(textField.fontSize > minFontSize)
			{
				textField.fontSize = textField.fontSize - 1;
				
				rect = textField.GetScreenRect();
				
				if(rect.width < maxWidth)
				{
					break;
				}
			}
			
			// Truncation removes one trailing character per pass, at the final font size, until
			// the width no longer exceeds maxWidth.
			if (truncateOverflow)
			{
				while (rect.width > maxWidth)
				{
					textField.text = textField.text.Substring(0, textField.text.Length - 1);
					rect = textField.GetScreenRect();
				}
			}
		}
	}

	public static void Wordwrap(this GUIText field, float maxWidth)
	{
		string oldText = field.text;
		var rect = field.GetScreenRect();
		if(rect.width > maxWidth)
		{
			string resultText = string.Empty;
			string remainingText = oldText;

			// Each pass emits one line and removes it from remainingText. field.text is
			// overwritten while measuring and is replaced with the joined result at the end.
			while(remainingText.Length > 0)
			{
				string testText = remainingText;
				int lastIndex = remainingText.Length;
				bool usedWordWrap = false;
				
				field.text = remainingText;
				rect = field.GetScreenRect();
				
				// The line is cut back to its last space until it fits. When no space is left,
				// lastIndex becomes -1 and the line falls back to splitting by character below.
				while(rect.width > maxWidth)
				{
					lastIndex = testText.LastIndexOf(' ');
					if(lastIndex == -1)
					{
						break;
					}
					
					usedWordWrap = true;
					testText = remainingText.Substring(0, lastIndex);
					field.text = testText;
					rect = field.GetScreenRect();
				}

				if(!usedWordWrap || lastIndex == -1)
				{
					usedWordWrap = false;
					lastIndex = remainingText.Length; 
					field.text = remainingText;
					rect = field.GetScreenRect();

					while(rect.width > maxWidth)
					{
						// Stops at one character so every line takes at least one and the outer
						// loop always moves forward.
						if(lastIndex <= 1)
						{
							break;
						}
						lastIndex--;
						
						testText = remainingText.Substring(0, lastIndex);
						field.text = testText;
						rect = field.GetScreenRect();
					}
				}

				testText = remainingText.Substring(0, lastIndex);
				resultText += (resultText.Length == 0 ? string.Empty : "\n") + testText;
				
				// Stepping past the space that ended a word-wrapped line keeps that space out of
				// the start of the next line.
				if(usedWordWrap)
				{
					lastIndex++;
				}
				
				remainingText = remainingText.Substring(Mathf.Min(remainingText.Length, lastIndex));
			}
			
			field.text = resultText;
		}
	}

	public static void SetSize(this GUITexture guiTexture, 
							   float width = float.NaN, 
							   float height = float.NaN)
	{
		Rect pixelInset = guiTexture.pixelInset;
		
		// NaN marks a dimension to leave unchanged, so width or height can be set on its own.
		if (!float.IsNaN(width)) pixelInset.width = width;
		if (!float.IsNaN(height)) pixelInset.height = height;
		
		guiTexture.pixelInset = pixelInset;
	}
}
