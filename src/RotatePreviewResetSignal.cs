/*
 * Argument-free signal type; its distinct class gives injection a separate binding.
 */
using strange.extensions.signal.impl;

public class RotatePreviewResetSignal : Signal
{
}
