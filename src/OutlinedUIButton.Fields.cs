using UnityEngine;

public partial class OutlinedUIButton
{
	public GameObject OutlineTweenTarget;
}
