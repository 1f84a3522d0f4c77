using Twitch;
using System.Linq;
using UnityEngine;

public partial class PwnDetailPanel
{
	public UIDraggablePanel DraggablePanel;
	public UITable DroppedItemsTable;
	public UITextField DurationText;
	public UIButton EquipButton;
	public string ID;
	public UIPanel PartsPanel;
	/// <summary>
	/// Static, so one path is shared by every panel.
	/// </summary>
	public static string PrefabPath;
	public UITextField PwnName;
	public UIButton ShopBuyButton;
	public UITexture Texture;
	public UIButton ShopPreviewButton;
	public UIButton PreviewButton;
	/// <summary>
	/// ShopButtons and LoadoutButtons are separate groups.
	/// </summary>
	public GameObject ShopButtons;
	public GameObject LoadoutButtons;
}
