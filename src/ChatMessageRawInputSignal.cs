/*
 * Signal with a single string payload, shared cross-context through RootContext.
 */
using strange.extensions.signal.impl;
using UnityEngine;

public class ChatMessageRawInputSignal : Signal<string>
{
}
