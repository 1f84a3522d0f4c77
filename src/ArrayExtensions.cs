/// <summary>
/// Bounds checks for arrays.
/// </summary>
public static class ArrayExtensions
{
	public static bool IsValidIndex<T>(this T[] array, int index)
	{
		return array != null && index >= 0 && index < array.Length;
	}
}
