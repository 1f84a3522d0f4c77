/*
 * Signal whose single payload is a Weapon from the profile data contracts.
 */
using Twitch.DataContracts.Profile;
using strange.extensions.command.api;
using strange.extensions.signal.impl;

public class AvatarEquipItemSignal : Signal<Weapon>
{
}
