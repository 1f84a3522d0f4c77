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
	private const float SILHOUETTE_MAX_RANGE = 40f;
	private const float SILHOUETTE_MAX_RANGE_FRIENDLY = 20f;
	public Func<Color> funcColor;
	public TextMeshProUGUI nameText;
	public GameObject nameRoot;
	public GameObject pwnRoot;
	public Image pwnIcon;
	public Image pwnFill;
	public Image hpFill;
	public Image hpArmorFill;
}
