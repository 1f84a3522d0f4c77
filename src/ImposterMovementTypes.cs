public enum ImposterMovementTypes
{
	/// <summary>
	/// The zero member, so default(ImposterMovementTypes) is AttachToObject.
	/// </summary>
	AttachToObject,
	Automatic,
	Deterministic,
	Linked,
	Timestamped,
}
