using UnityEngine;

public partial class GeneralIconTextAligner
{
	public float iconOffset;
	public TMPro.TMP_Text text;
	/// <summary>
	/// Not created here, so it is null until assigned.
	/// </summary>
	public Transform[] icons;
}
