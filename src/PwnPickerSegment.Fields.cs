using UnityEngine;
using IxroNix;

public partial class PwnPickerSegment
{
	public int equipIndex;
	public bool isEquipped;
	public bool isSelected;
}
