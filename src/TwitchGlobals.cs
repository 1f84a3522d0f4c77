using System;

/// <summary>
/// Values shared by the client's connections.
/// </summary>
public static class TwitchGlobals
{
	/// <summary>
	/// The session id a client holds before it has joined a session.
	/// </summary>
	public static readonly Guid DefaultSessionGuid = Guid.Empty;
}
