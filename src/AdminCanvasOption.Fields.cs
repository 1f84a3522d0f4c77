using UnityEngine;
using UnityEngine.UI;
using System;

public partial class AdminCanvasOption
{
	public int num;
	public Button button;
	public Text numText;
	public Text mainText;
}
