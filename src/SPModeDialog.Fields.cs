using UnityEngine;
using IxroNix;

public partial class SPModeDialog
{
	public int DescriptionWidth;
	public string TDNewPlayerPrefsStr;
}
