/*
 * Declares a parameterless StrangeIoC signal; dispatching it hands listeners no payload.
 */
using strange.extensions.signal.impl;
public class WeaponPreviewClearPreviewSignal : Signal { }
