public interface IHealth
{
	/// <summary>
	/// amount is an int, and the contract places no sign limit on it.
	/// </summary>
	void TakeDamage(int amount);
}
