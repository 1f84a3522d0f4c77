using Twitch.Client.Shared.Views;
using UnityEngine;

public partial class SaleDialog
{
	public UITextField BodyField;
	public UIButton CloseButton;
	public SaleDialogData data;
	public UITexture Image;
	public GameObject Scrim;
	public UIButton ShopButton;
}
