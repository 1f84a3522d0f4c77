public enum ButtonType
{
	CANCEL,
	NO,
	PLAY,
	SIDE,
	YES,
}
