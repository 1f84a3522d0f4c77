using System.Collections.Generic;
using UnityEngine;
using IxroNix;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.Shared;

public partial class MainMenuSceneSetupMediator
{
	public Stack<NavigableType> cameraStack;
	public RenderTexture mainCameraRender;
	[Inject]
	public MainMenuSceneSetupView view { get; set; }
}
