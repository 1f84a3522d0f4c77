/*
 * Declares a StrangeIoC signal that passes a MainMenuCamera to its listeners.
 */
using strange.extensions.signal.impl;
public class MainMenuCameraSignal : Signal<MainMenuCamera> { }
