using System;
using UnityEngine;

public partial class MenuSoundsClass
{
	/// <summary>
	/// A GameObject rather than an AudioClip; it has no initialiser, so it is null until assigned.
	/// </summary>
	public GameObject Purchase;
}
