using UnityEngine;

public partial class UI_AlphaBuildWatermark
{
	/// <summary>
	/// Per instance rather than static, so it only guards repeats within this object.
	/// </summary>
	public bool alreadyCreated;
}
