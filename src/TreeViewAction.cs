/// <summary>
/// Collapse is 0, so it is the default value.
/// </summary>
public enum TreeViewAction
{
	Collapse,
	Expand,
}
