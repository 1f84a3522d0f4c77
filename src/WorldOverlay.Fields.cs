using System.Collections.Generic;
using IxroNix;
using Twitch;
using UnityEngine;
using System;

public partial class WorldOverlay
{
	public GameObject defaultGameModeIconObject;
	public GameObject defaultNameplateObject;
	public GameObjectCollection<WorldOverlayIcon> gameModeIconsEntriesCollection;
	public GameObjectCollection<WorldOverlayNameplate> nameplateEntriesCollection;
	public Dictionary<int, WorldOverlayNameplate> nameplatesActive;
}
