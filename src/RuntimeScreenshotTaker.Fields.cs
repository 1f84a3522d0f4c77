using UnityEngine;
using System;
using System.IO;

public partial class RuntimeScreenshotTaker
{
	public KeyCode key;
	public int superSize;
}
