using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class UI_KillNotifications
{
	public partial class KillNotification
	{
		public GameObject gameObject;
		public float HideAt;
		public float lastAlpha;
		public UITextField leftTextField;
		public UITextField leftTextFieldShadow;
		public UITextField rightTextField;
		public UITextField rightTextFieldShadow;
		public UITexture weaponIcon;
	}

	public GameObject TemplateGO;
	public Color EnemyNameColor;
	public Color FriendlyNameColor;
	public float InGameY;
	public int MaxNotifications;
	public Color NeutralNameColor;
	public int NotificationHeight;
	public float NotInGameY;
	/// <summary>
	/// Null until assigned, since no queue is created here.
	/// </summary>
	public Queue<KillNotification> queue;
	public float SecondsToShowNotifications;
	public KillNotification template;
	public Texture UnknownPickupIcon;
	public Texture UnknownWeaponIcon;
	public Color WeaponIconColor;
	/// <summary>
	/// Null until assigned. The indexer throws KeyNotFoundException for an unknown id, while
	/// TryGetValue does not.
	/// </summary>
	public Dictionary<string, Texture> WeaponIconsById;
}
