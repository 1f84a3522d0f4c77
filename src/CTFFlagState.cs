public enum CTFFlagState
{
	/// <summary>
	/// Members take implicit values from 0 in listed order, so inserting or reordering shifts every
	/// later value.
	/// </summary>
	BASE,
	HELD,
	Home,
	Owned,
	Safe,
}
