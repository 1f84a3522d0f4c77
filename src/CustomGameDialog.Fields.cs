using Twitch;

public partial class CustomGameDialog
{
	public float DescriptionWidth;
	public int elementFocus;
	public float elementSpacing;
	public float elementwidth;
	/// <summary>
	/// elementNum and elementFocus are plain ints with no range enforced in this file.
	/// </summary>
	public int elementNum;
	public UIDraggablePanel draggablePanel;
	public UILabel DeathmatchLabel;
	public UILabel TeamDeathmatchLabel;
	public UILabel CaptureTheFlagLabel;
	public UILabel CustomGameLabel;
	public UIButton AnyModeButton;
	public UIButton CTFButton;
	public UIButton CustomButton;
	public UIButton DeathmatchButton;
	public UIButton ExplorationButton;
	public UIButton TeamDeathmatchButton;
	public UIButton TrainingButton;
}
