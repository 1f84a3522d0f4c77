/// <summary>
/// Implicit values: LOADING 0, PROCESSING 1.
/// </summary>
public enum ProgressState
{
	LOADING,
	PROCESSING,
}
