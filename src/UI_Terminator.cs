/*
 * An empty Navigable subclass that adds no members or behaviour.
 */
using Twitch;
using UnityEngine;

public class UI_Terminator : Navigable
{
}
