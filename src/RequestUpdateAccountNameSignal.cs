using strange.extensions.signal.impl;
/// <summary>
/// Payload-free request for an account name refresh.
/// </summary>
public class RequestUpdateAccountNameSignal: Signal { }
