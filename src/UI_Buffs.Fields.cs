using System.Collections;
using UnityEngine;
using static UI_Manager;
using Twitch;

public partial class UI_Buffs
{
	public PlayerBuff Buff;
	/// <summary>
	/// These uppercase names are instance fields, not constants. They can change per object and are
	/// 0 until assigned, except TRANSITION_TIME, which starts at 0.5.
	/// </summary>
	public float DEFAULT_BACKGROUND_ALPHA;
	public float DEFAULT_SCALE_X;
	public float DEFAULT_TEXT_POSITION_X;
	public float TRANSITION_TIME = 0.5f;
	public GameObject Pickup;
	public GameObject PowerupChild;
	public UISlicedSprite Notification;
	public UIFilledSprite RingFill;
	public TextMesh BuffNameText;
	public TextMesh BuffNameTextShadow;
	public UI.TextMeshField BuffNameTextMeshField;
	public UI.TextMeshField BuffNameShadowTextMeshField;
	public TextMesh TimeText;
	public TextMesh TimeTextShadow;
	public float scaleX;
	public float textPositionX;
	public float UP_TIME;
}
