using System;
using UnityEngine;

public partial class SO_JumpPad
{
	public float lastTriggerTime; // also: int=1
}
