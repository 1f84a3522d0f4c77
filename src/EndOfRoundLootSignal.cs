/*
 * Strange signal type carrying a LootPackage and a bool to listeners.
 */
using Twitch.DataContracts;
using strange.extensions.signal.impl;

public class EndOfRoundLootSignal : Signal<LootPackage,bool> {
}
