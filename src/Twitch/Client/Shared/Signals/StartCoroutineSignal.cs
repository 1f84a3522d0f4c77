/*
 * Signal carrying an IEnumerator; RootContext binds the root view's own instance.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using System.Collections;
namespace Twitch.Client.Shared.Signals
{
    public class StartCoroutineSignal : Signal<IEnumerator>
    {
    }
}
