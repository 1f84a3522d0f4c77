using String = System.String;
using Object = System.Object;
using System;

using IxroNix;
using UnityEngine;
using System.Linq;

public partial class ParticleBuffEffect
{
	/// <summary>
	/// A plain string with no initialiser, so it starts null.
	/// </summary>
	public string AttachToBone;
}
