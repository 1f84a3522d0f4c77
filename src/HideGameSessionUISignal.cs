using strange.extensions.signal.impl;

/// <summary>
/// Shows or hides the session views of one navigable type (ALL for every one).
/// </summary>
public class HideGameSessionUISignal : Signal<NavigableType, bool> {
}
