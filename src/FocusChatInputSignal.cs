/*
 * Signal carrying a single bool; RootContext registers one instance shared across all contexts.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using Twitch.DataContracts;

public class FocusChatInputSignal : Signal<bool>
{
}
