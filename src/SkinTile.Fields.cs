using UnityEngine;

public partial class SkinTile
{
	public TextTooltipData Data; // also: ITooltipData=3
	public UnityEngine.UI.Image Image;
}
