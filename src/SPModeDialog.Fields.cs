using UnityEngine;
using IxroNix;

public partial class SPModeDialog
{
	public GameModeBtnState AnnihilatorButton;
	public MapBtnState BurninatorButton;
	public MapBtnState CeresButton;
	public MapBtnState CourtyardButton;
	public int DescriptionWidth;
	public MapBtnState DryRunButton;
	public GameModeBtnState ExploreMapButton;
	public MapBtnState GraveyardButton;
	public MapBtnState LastResortButton;
	public MapBtnState PainhouseButton;
	public MapBtnState ProbetownButton;
	public UIButton ReturnToCustomGameButton;
	public MapBtnState ShortestYardButton;
	public MapBtnState SlumsButton;
	public UIButton StartSPGameButton;
	public GameModeBtnState TDButton;
	public GameObject TDButtonNewIndicator;
	public string TDNewPlayerPrefsStr;
	public MapBtnState TurbineButton;
}
