/*
 * Signal carrying a HostParams object; RootContext binds it as a cross-context singleton.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;

public class HostParamsLoadedSignal : Signal<HostParams>
{
}
