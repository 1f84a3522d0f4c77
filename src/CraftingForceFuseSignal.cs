/*
 * Declares a parameterless StrangeIoC signal; listeners are invoked with no arguments.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class CraftingForceFuseSignal : Signal { }
