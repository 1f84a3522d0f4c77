using IxroNix;
using UnityEngine;

public partial class BuffDisplayEntry
{
	public int duration;
	public int expireAt;
	public short id;
	public int startedAt;
	public UnityEngine.UI.RawImage icon;
	public UIGradient[] toColor;
	public UnityEngine.UI.Image fill;
}
