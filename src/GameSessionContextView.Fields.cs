using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using strange.extensions.context.impl;
using Twitch;
using Random = UnityEngine.Random;

public partial class GameSessionContextView
{
	/// <summary>
	/// These are nine anchor Transforms, and any one left unassigned is null.
	/// </summary>
	public Transform Bottom;
	public Transform BottomLeft;
	public Transform BottomRight;
	public Transform Center;
	public Transform Left;
	public Transform Right;
	public Transform Top;
	public Transform TopLeft;
	public Transform TopRight;
}
