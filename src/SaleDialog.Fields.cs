using Twitch.Client.Shared.Views;
using UnityEngine;

public partial class SaleDialog
{
	public IPopupData data; // also: SaleDialogData=3
	public UnityEngine.UI.Image Image;
}
