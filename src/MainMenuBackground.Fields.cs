using strange.extensions.mediation.impl;
using UnityEngine;
using Twitch;

public partial class MainMenuBackground
{
	public UITexture background;
	/// <summary>
	/// StrangeIoC sets this after construction, so it is null inside a constructor.
	/// </summary>
	[Inject]
	public RotatePreviewSignal RotatePreviewSignal { get; set; }
}
