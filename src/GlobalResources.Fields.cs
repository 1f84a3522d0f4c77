using System;
using Twitch.DataContracts;
using UnityEngine;

public partial class GlobalResources
{
	public AudioItem ConsumableUsedSound;
	/// <summary>
	/// These nested groups are created at declaration, so they are non-null after construction
	/// unless reassigned.
	/// </summary>
	public MaterialsClass Materials = new MaterialsClass();
	public static GameObject prefab;
	/// <summary>
	/// Static, so a single instance is shared by every caller. It is null until assigned.
	/// </summary>
	public static GlobalResources singleton;
	public ChatColorsClass ChatColors = new ChatColorsClass();
	public SoundsClass Sounds = new SoundsClass();
	public AnimationCurve ZoomAccuracyCurve;
	public BuffResourceData[] Buffs;
	public GrenadeTypeIcon[] grenadeTypeIcons;
	/// <summary>
	/// Keys are unique shorts, so an id outside -32768..32767 cannot be a key.
	/// </summary>
	private System.Collections.Generic.Dictionary<short, BuffResourceData> buffsById = new System.Collections.Generic.Dictionary<short, BuffResourceData>();

	public partial class ChatColorsClass
	{
		public Color TeamChat;
		public Color Whisper;
		public Color Party;
		public Color Clan;
		public Color SystemInfo;
		public Color SystemWarn;
		public Color AdminInfo;
		public Color AdminWarn;
		public Color RConResponse;
		public Color FFAChat;
		public Color Error;
	}
}
