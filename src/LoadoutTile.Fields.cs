using Twitch;
using UnityEngine;

public partial class LoadoutTile
{
	public UIWidget Background;
	/// <summary>
	/// Kept separately from tileData, and nothing here keeps the two in step.
	/// </summary>
	public string ID;
	public bool IsDisabled;
	public ItemTileData tileData;
	public WebUITexture Texture;
	public UILabel ItemName;
	public UILabel DisabledReason;
	public UILabel DisabledReasonDropShadow;
	public UISprite TierBackground;
	public UISprite PremiumBar;
	public GameObject ActiveState;
	public GameObject SelectedState;
	public GameObject HoverState;
	public GameObject EquippedState;
	public GameObject NewState;
	public UIDragPanelContents DragPanelContents;
	/// <summary>
	/// Text and tier background default to white when enabled and gray when disabled.
	/// </summary>
	public Color TextColor = Color.white;
	public Color DisabledTextColor = Color.gray;
	public Color TierBGColor = Color.white;
	public Color DisabledTierBGColor = Color.gray;
}
