using UnityEngine;

public partial class ChatLogMessage
{
	public Component TextField;
	public TweenAlpha TweenAlpha;
}
