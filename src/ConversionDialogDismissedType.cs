public enum ConversionDialogDismissedType
{
	Closed,
	Converted,
}
