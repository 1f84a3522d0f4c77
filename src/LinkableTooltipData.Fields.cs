using UnityEngine;

public partial class LinkableTooltipData
{
	/// <summary>
	/// The base returns null, so callers must handle missing data unless a subclass overrides.
	/// </summary>
	public virtual ITooltipData GetData()
	{
		return null;
	}
}
