using Twitch;
using strange.extensions.signal.impl;
using UnityEngine;

public partial class CustomMapDialog
{
	public float DescriptionWidth;
	public UIButton ReturnToCustomGameButton;
	public UIButton StartCustomGameButton;
	/// <summary>
	/// There is one field per button, so adding a mode or map needs a new field here and a new
	/// assignment.
	/// </summary>
	public GameModeBtnState DMButton;
	public GameModeBtnState TDMButton;
	public GameModeBtnState CTFButton;
	public MapBtnState SlumsButton;
	public MapBtnState CourtyardButton;
	public MapBtnState BurninatorButton;
	public MapBtnState DryRunButton;
	public MapBtnState GraveyardButton;
	public MapBtnState ProbetownButton;
	public MapBtnState TurbineButton;
	public MapBtnState ShortestYardButton;
	public MapBtnState LastResortButton;
	public MapBtnState PainhouseButton;
	public MapBtnState CeresButton;
}
