/// <summary>
/// An unset field of this type reads as Cancel, the zero value.
/// </summary>
public enum SimpleDialogDismissedType
{
	Cancel,
	Close,
	OK,
}
