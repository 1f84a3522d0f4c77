using Twitch;
using UnityEngine;

public partial class ExploreMapDialog
{
	public float DescriptionWidth;
	/// <summary>
	/// Static, so it is never serialized and is shared by all dialogs. It is null until assigned.
	/// </summary>
	public static string PREFAB_PATH;
	/// <summary>
	/// UseBots starts false.
	/// </summary>
	public bool UseBots;
	public UILabel HeaderText;
	public UIButton ReturnToCustomGameButton;
	public UIButton SlumsButton;
	public UIButton CourtyardButton;
	public UIButton BurninatorButton;
	public UIButton DryRunButton;
	public UIButton GraveyardButton;
	public UIButton ProbetownButton;
	public UIButton TurbineButton;
	public UIButton ShortestYardButton;
	public UIButton LastResortButton;
}
