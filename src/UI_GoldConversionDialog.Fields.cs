using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using UnityEngine;

public partial class UI_GoldConversionDialog
{
	public UITextField bodyText;
	public UIButton cancelButton;
	public UIButton closeButton;
	public UITextField coinText;
	public UIButton convertButton;
	public GoldConversionDialogData data;
	public UITextField goldText;
	public UITextField leftText;
	public UITextField rightText;
	public UISlicedSprite scrim;
	public LoadoutTile tile;
	/// <summary>
	/// A UISprite here, whereas UI_BuyGoldDialog uses a UITexture for its tile background.
	/// </summary>
	public UISprite tileBackground;
	public UITextField titleText;
	public UITextField toLabel;
	public GameObject window;
}
