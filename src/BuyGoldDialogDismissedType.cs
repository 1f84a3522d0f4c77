public enum BuyGoldDialogDismissedType
{
	Close,
	Purchased,
}
