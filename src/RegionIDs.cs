/// <summary>
/// None is the zero value, so an unset region reads as None.
/// </summary>
public enum RegionIDs
{
	None,
	NA_2,
}
