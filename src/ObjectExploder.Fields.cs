using ZALDATEC;
using Twitch;
using UnityEngine;

public partial class ObjectExploder
{
	public System.Collections.Generic.List<ObjectExploderAction> Actions;
	public int BulletCount;
}
