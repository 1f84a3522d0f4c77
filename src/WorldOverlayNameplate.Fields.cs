using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using IxroNix;

public partial class WorldOverlayNameplate
{
	public bool isHostile;
	public bool isNameVisible;
	public bool isPwnable;
	public bool isPwnVisible;
	public int lookAtLayerMask;
	public float NAMEPLATE_MAX_RANGE_SQR;
	public Player player;
	public CapsuleCollider playerCapsule;
	public float pwnPromptDuration;
	public float pwnPromptStart;
	public float visibleUntill;
}
