using UnityEngine;
using Twitch;

public partial class CraftingMachineMediator
{
	[Inject]
	public CraftingMachine view { get; set; }
}
