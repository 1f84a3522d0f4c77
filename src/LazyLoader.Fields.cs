using System.Collections.Generic;
using UnityEngine;

public partial class LazyLoader
{
	public string BundleId;
	/// <summary>
	/// Static with no initializer: null until assigned, then shared by every loader.
	/// </summary>
	public static Dictionary<string, string> LoFiProxies;
}
