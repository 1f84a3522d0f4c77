using UnityEngine;

public partial class UI_CostDisplay
{
	CurrencyType coins;
	CurrencyType credits;
}
