using System;
using System.Collections.Generic;
using Cinemachine;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using UnityEngine.UI;
using IxroNix.UtilityTG;

public partial class InGameAdminCanvas
{
	/// <summary>
	/// Not created here, so it is null until assigned.
	/// </summary>
	public List<AdminCanvasOption> visibleOptions;
	public AdminCanvasOption optionPrefab;
}
