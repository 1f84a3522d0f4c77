public enum ChangeAccountNameDialogDismissedType
{
	Cancel,
	Close,
	Ok,
}
