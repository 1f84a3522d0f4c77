/*
 * Signal type that passes one float to each listener on dispatch.
 */
using strange.extensions.signal.impl;

public class RotatePreviewSignal : Signal<float>
{
}
