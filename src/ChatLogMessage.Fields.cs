using UnityEngine;

public partial class ChatLogMessage
{
	public UITextField TextField;
	public UIWidget Spacer;
	public TweenAlpha TweenAlpha;
}
