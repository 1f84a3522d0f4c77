public enum SimpleDialogDismissedType
{
	ACCEPT,
	Cancel,
	Close,
	OK,
}
