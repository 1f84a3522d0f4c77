using System.Runtime.CompilerServices;
using Twitch;
using UnityEngine;

public partial class Loadout
{
	public DetailsPanel DetailsPanel;
	public bool ReducedFunctionality;
}
