/// <summary>
/// Signal that carries tooltip data, a target widget and a boolean.
/// </summary>
public class TooltipSignal : strange.extensions.signal.impl.Signal<ITooltipData, UIWidget, bool>
{
}
