/*
 * A StrangeIoC signal that passes a LoadoutTile to its listeners when dispatched.
 */
using strange.extensions.signal.impl;

public class LoadoutItemClickedSignal : Signal<LoadoutTile>
{
}
