using UnityEngine;

public partial class LobbyTextField
{
	/// <summary>
	/// Neither widget has an initialiser, so both stay null until assigned.
	/// </summary>
	public UILabel TextField;
	public UIWidget Spacer;
}
