using System.Collections;
using UnityEngine;
using static UI_Manager;
using Twitch;

public partial class UI_Buffs
{
	public PlayerBuff Buff;
	public int DEFAULT_BACKGROUND_ALPHA;
	public float DEFAULT_SCALE_X;
	public float DEFAULT_TEXT_POSITION_X;
	public GameObject Pickup; // also: Object=2
	public float scaleX;
	public float textPositionX; // also: int=1
	public float UP_TIME;
}
