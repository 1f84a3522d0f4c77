using UnityEngine;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;

public partial class FastDecalPool
{
	/// <summary>
	/// Static, so it is shared process-wide and never serialized. It is 0 until code assigns it.
	/// </summary>
	public static int POOL_SIZE;
}
