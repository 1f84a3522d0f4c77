using strange.extensions.signal.impl;
using Twitch;
/**
 * Params: bodyPart - is36Bool, is36Leg, bool isPreview, bool isRepair
 */
public class CraftBodyPartsSignal : Signal<Tuple4<int, int, bool, bool>>{ }
