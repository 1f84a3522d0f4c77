using IxroNix;
using Twitch;
using UnityEngine;

public partial class KillFeedDisplay
{
	public Color COLOR_FRIENDLY;
	public RectTransform localTransform;
	public Texture UnknownPickupIcon;
	public Texture UnknownWeaponIcon;
	public Color COLOR_ENEMY;
	public KillFeedDisplayEntry defaultEntry;
	public RectTransform altTransformPos;
	public float stayTime;
	private GameObjectCollection<KillFeedDisplayEntry> entriesCollection;
	private Vector2 defaultAnchor;
	private Vector2 altAnchor;
	/// <summary>
	/// Created empty. String keys are unique, so each weapon id holds one icon.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, Texture> WeaponIconsById = new System.Collections.Generic.Dictionary<string, Texture>();
}
