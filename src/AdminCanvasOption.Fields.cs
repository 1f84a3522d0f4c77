using UnityEngine;
using UnityEngine.UI;
using System;

public partial class AdminCanvasOption
{
	public int num; // also: KeyCode=2
	public Button button;
	public Text numText;
	public Text mainText;
}
