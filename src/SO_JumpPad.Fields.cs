using System;
using UnityEngine;

public partial class SO_JumpPad
{
	public AudioItem JumpPadTriggerSound;
	public float lastTriggerTime;
}
