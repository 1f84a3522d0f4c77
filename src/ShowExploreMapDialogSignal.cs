/*
 * Declares a StrangeIoC signal whose dispatch passes a List of bool values.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

public class ShowExploreMapDialogSignal : Signal<List<bool>> { }
