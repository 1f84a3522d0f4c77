/*
 * Shows one numbered choice and calls OnChooseCallback when its button is clicked or its hotkey is
 * pressed. SetData assigns the index that Update maps to a key: 0 to 9 use the digit or keypad
 * keys, and 10 to 18 use F1 to F9.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public partial class AdminCanvasOption : MonoBehaviour
{
	public Action OnChooseCallback { get; set; }

	private void Start()
	{
		button.onClick.AddListener(Choose);
	}

	private void Update()
	{
		if (num < 0) return;
		if(num < 10)
		{
			if (Input.GetKeyDown(KeyCode.Alpha0 + num) || Input.GetKeyDown(KeyCode.Keypad0 + num))
			{
				Choose();
			}
			return;
		}
		if (num < 19)
		{
			if (Input.GetKeyDown(KeyCode.F1 + (num - 10)))
			{
				Choose();
			}
		}
	}

	public void SetData(int num, int optionsCount, string text)
	{
		this.num = num;
		// This is the number of decimal digits in optionsCount, used as the pad width. For
		// example, 12 options gives floor(1.08) + 1 = 2, so index 3 shows as "[ 3]" and index 10
		// shows as "[F1]".
		var numOffset = (int)Math.Floor(Math.Log10(optionsCount)) + 1;
		if (num >= 0)
		{
			numText.text = string.Format("[{0,"+ numOffset + "}]", num < 10 ? num.ToString() : ("F" + (num - 9)));
		}
		else
		{
			numText.text = string.Empty;
		}
		mainText.text = text;
	}

	private void Choose()
	{
		if (OnChooseCallback != null)
		{
			OnChooseCallback();
		}
	}
}
