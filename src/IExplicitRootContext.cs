/// <summary>
/// A marker interface with no members; implementing it adds no obligations.
/// </summary>
public interface IExplicitRootContext
{
}
