using UnityEngine;
using IxroNix;

public partial class PwnPickerSegment
{
	public UnityEngine.UI.Image background;
	public int equipIndex;
	public UnityEngine.UI.RawImage icon;
	public UnityEngine.UI.Image inner;
	public bool isEquipped;
	public bool isSelected;
}
