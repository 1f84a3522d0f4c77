/// <summary>
/// The map's fog for opaque geometry only: a camera effect that keeps its settings.
/// </summary>
public class GlobalFogOpaque : PostEffectsBase
{
	public void CopyValuesTo(GlobalFogOpaque target)
	{
		CopyFieldsTo(target);
	}
}
