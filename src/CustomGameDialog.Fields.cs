using Twitch;

public partial class CustomGameDialog
{
	public float DescriptionWidth;
	public int elementFocus;
	public float elementSpacing;
	public float elementwidth;
}
