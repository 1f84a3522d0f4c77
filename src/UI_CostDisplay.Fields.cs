using UnityEngine;

public partial class UI_CostDisplay
{
	private partial class CurrencyType
	{
		/// <summary>
		/// Private to CurrencyType, so even UI_CostDisplay code outside the nested class cannot
		/// read these fields.
		/// </summary>
		private GUIText textField;
		private GUITexture icon;
		private Rect sizeRect;
	}

	CurrencyType coins;
	CurrencyType credits;
}
