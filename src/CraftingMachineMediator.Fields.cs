using UnityEngine;
using Twitch;

public partial class CraftingMachineMediator
{
	/// <summary>
	/// The injected properties are set after construction, so none of them can be used inside the
	/// constructor.
	/// </summary>
	[Inject]
	public CraftingMachine view { get; set; }
	[Inject]
	public CraftingMachineModel Model { get; set; }
	[Inject]
	public OnSuccessfulCraftSignal OnSuccessfulCraftSignal { get; set; }
	[Inject]
	public CraftingForceFuseSignal CraftingForceFuseSignal { get; set; }
	[Inject]
	public CostUtilities CostUtilities { get; set; }
	[Inject]
	public PopupSignal PopupSignal { get; set; }
	[Inject]
	public CraftBodyPartsSignal CraftBodyPartsSignal { get; set; }
}
