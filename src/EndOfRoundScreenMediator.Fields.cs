using Twitch.Client.Shared.Model;
using Twitch.DataContracts;
using UnityEngine;
using Twitch;
using UI;

public partial class EndOfRoundScreenMediator
{
	/// <summary>
	/// All four [Inject] properties are null until the injection framework sets them.
	/// </summary>
	[Inject]
	public EndOfRoundScreen view { get; set; }
	[Inject]
	public EndOfRoundLootSignal EndOfRoundLootSignal { get; set; }
	[Inject]
	public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal { get; set; }
	[Inject]
	public AvatarPartDrops AvatarPartDrops { get; set; }
}
